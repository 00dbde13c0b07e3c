/*
 * Plays a cloud open and close animation with sounds in response to SceneFaderEvent messages.
 * Awake subscribes DoFade to the event manager, OnDestroy unsubscribes it, and Start keeps the
 * object alive across scene loads. A fade-in closes the clouds and can schedule its own fade-out,
 * while a fade-out opens them and hides the object after one second.
 */
using UnityEngine;
using PelviRio;

public class SceneFader : MonoBehaviour
{
    // 패널 열고 닫힘시 나는 사운드리소스 이름
    [SerializeField]
    string CloseSfxName;
    [SerializeField]
    string OpenSfxName;

    [SerializeField]
    Animator Clouds;        // 열리고 닫히는 연출

    public SceneFader()
    {
    }
    
    public void DoFade(SceneFaderEvent e)
    {
        if (Clouds == null)
        {
            return;
        }
        
        switch (e.FadeMode)
        {
            case SceneFaderEvent.Mode.FadeIn:
				Singleton<GameSoundManager>.Instance.PlaySFX(CloseSfxName);

                // A hidden cloud object is only activated; the Close trigger is set only when the
                // object is already active.
                if (Clouds.gameObject.activeSelf == false)
                {
                    Clouds.gameObject.SetActive(true);
                }
                else
                {
                    Clouds.SetTrigger("Close");
                }
                
                // A positive duration, e.g. 2, sends a FadeOut two seconds later; zero leaves the
                // clouds closed until another event arrives.
                if (e.AutoOutDuration > 0)
                {
                    UnityTimer.Start(this, e.AutoOutDuration, delegate() { DoFade(new SceneFaderEvent(SceneFaderEvent.Mode.FadeOut)); });
                }
                break;
                
            case SceneFaderEvent.Mode.FadeOut:
				Singleton<GameSoundManager>.Instance.PlaySFX(OpenSfxName);

                Clouds.SetTrigger("Open");
                // Hiding after one second gives the Open animation time to play.
                UnityTimer.Start(this, 1f, delegate() { Clouds.gameObject.SetActive(false); });
                break;
                
            default:
                GameDebug.LogError("Undefined fade mode");
                break;
        }
    }
    
    #region Unity event functions
    void Awake ()
    {
        CitrusEventManager.instance.AddListener<SceneFaderEvent>(DoFade);
    }

    void OnDestroy()
    {
        CitrusEventManager.instance.RemoveListener<SceneFaderEvent>(DoFade);
    }
    
    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
    #endregion
    
    public class SceneFaderEvent : CitrusGameEvent
    {
        public enum Mode
        {
            FadeIn,
            FadeOut
        }
        
        public Mode FadeMode;
        public float AutoOutDuration;
        
        public SceneFaderEvent(Mode fadeMode, float autoOutDuration = 0.0f)
        {
            FadeMode = fadeMode;
            AutoOutDuration = autoOutDuration;
        }
    }
}
