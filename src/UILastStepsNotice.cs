using UnityEngine;
using DG.Tweening;
using PelviRio;

/// <summary>
/// Moves a representative icon of the current goal to the end of the levelinfo panel when stepsLeft == 5. Then it moves it back onto the panel again.
/// Requires to be attached to a panel with an anchor, attached to the right side of a parent panel.
/// </summary>
public class UILastStepsNotice : MonoBehaviour
{
    /// <summary>
    /// Indicates that the animation has already been done.
    /// </summary>
    [HideInInspector]
    bool mDone = false;


	/// <summary>
	/// Remaining steps to trigger the tweening.
	/// </summary>
	[SerializeField]
	int Step = 5;


    /// <summary>
    /// Slides this panel out by its own width when the move limit reaches Step, waits 2 seconds,
    /// then slides it back.
    /// </summary>
    void Start()
    { }


	void OnEnable()
	{
	        // Listening only while enabled lets a game reset clear mDone so the notice can play
	        // again.
	        CitrusEventManager.instance.AddListener<GameMain.GameResetEvent>(Reset);
	}


	void OnDisable()
	{
	        CitrusEventManager.instance.RemoveListener<GameMain.GameResetEvent>(Reset);
	}


	public void Reset(GameMain.GameResetEvent e)
	{
				mDone = false;
	}


    void Update()
    {
        // Needs a loaded level and a running game; checked every frame until it fires once.
        if ((GameMain.Instance.Level != null) && !mDone && (GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move) <= Step) && (GameMain.Instance.State == GameMain.GameState.Running))
        {
            RectTransform rect = this.transform as RectTransform;
			rect.DOAnchorPosX (rect.sizeDelta.x, 0.5f).OnComplete (delegate() {

				Singleton<UnityTimer>.Instance.StartTimer(this, 2, () =>
				{
					rect.DOAnchorPosX (0f, 0.5f);
				});
	        });
            // Set right after the tween starts so later frames do not restart it while it runs.
            mDone = true; 
        }
	}
}
