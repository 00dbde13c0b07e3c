/*
 * Rebuilds the loading animation each time the object is enabled. Any earlier copy is destroyed, a
 * fixed Resources prefab is instantiated under this transform, shrunk on tall screens and sent
 * "Normal". SetThemeTrigger forwards later triggers to that copy's Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoadingTheme : MonoBehaviour {
    private GameObject instance;

    void Start() {

    }

    void Update() {

    }

    void OnEnable() {
        this.UpdateImage();
    }

    void UpdateImage() {
        if(instance != null) {
            Destroy(instance);
            instance = null;
        }
        string themeType = UserStatusManager.Instance.GetCurrentThemeType();
        GameObject load = Resources.Load<GameObject>("Classic/DefaultLoading");
        instance = Instantiate(load, this.transform, false) as GameObject;

        // tall screens such as iphone x
        float screenRatio=(float)Screen.height/(float)Screen.width;
        // 2436×1125 gives about 2.17, so child 2 is scaled to 0.8; 1920×1080 gives 1.78 and keeps
        // full size.
        if(screenRatio>2.1f){
            instance.transform.GetChild(2).localScale=Vector3.one*0.8f;
        }

        instance.GetComponent<Animator>().SetTrigger("Normal");
        load=null;
    }

    public void SetThemeTrigger(string trigger) {
        // Before the first OnEnable no copy exists, so the trigger is dropped.
        if(instance == null) {
            return;
        }
        instance.GetComponent<Animator>().SetTrigger(trigger);
    }
}
