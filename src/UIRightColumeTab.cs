/*
 * Each tab toggle plays its sound and opens or closes the parent UIRightColume, depending on
 * whether any toggle in its ToggleGroup is on. It shows its own arrow while it is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIRightColumeTab : MonoBehaviour {
    [SerializeField]
    private UIRightColume Colume;
    public GameObject Arrow;
    public string clipName;
    ToggleGroup TGroup;

    // Use this for initialization
    void Awake() {
        GetComponent<Toggle>().onValueChanged.AddListener(OnValueChange);
        TGroup = GetComponentInParent<ToggleGroup>();
    }

    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    private void OnValueChange(bool val) {
        // While the menu screen is locked, the toggle is forced back off; that change fires this
        // handler again, which returns the same way.
        if (GameMenuMain.Instance.bLockScreen) {
            GetComponent<Toggle>().isOn = false;
            return;
        }
        Singleton<GameSoundManager>.Instance.PlaySFX(clipName);
        if (TGroup.AnyTogglesOn())
        {
            Colume.Play(true);
        }
        else {
            Colume.Play(false);
        }
        Arrow.SetActive(GetComponent<Toggle>().isOn);
    }
}
