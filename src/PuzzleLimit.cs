/*
 * Shows the level's remaining limit for Type with two digit setters. The numbers are redrawn only
 * when UpdatePuzzleStepEvent is raised while the component is enabled. It also sets the animator's
 * bLeftFive flag while the count is between 1 and 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdatePuzzleStepEvent : PelviRio.CitrusGameEvent
{
}

public class PuzzleLimit : MonoBehaviourEx 
{
	public GameMain.LimitType Type = GameMain.LimitType.None;

	public ImageFontSetter backNumber;
	public ImageFontSetter realNumber;
	private Animator anim;
	// Use this for initialization
	void Start () 
	{
		// anim stays null when no Animator is attached; the handler checks it before use.
		anim = GetComponent<Animator>();
	}

	void OnEnable()
	{
		// Registered only while enabled, so a disabled limit display ignores step events.
		PelviRio.CitrusEventManager.instance.AddListener<UpdatePuzzleStepEvent>(OnUpdatePuzzleStepEvent);
	}

	void OnDisable()
	{
		PelviRio.CitrusEventManager.instance.RemoveListener<UpdatePuzzleStepEvent>(OnUpdatePuzzleStepEvent);
	}
	
	void OnUpdatePuzzleStepEvent(UpdatePuzzleStepEvent e)
	{
		if (GameMain.Instance.Level != null)
		{
			int counter = GameMain.Instance.Level.GetLimitCounter(Type);
			// Negative limits display as 0.
			if (counter <= 0)
				counter = 0;

			backNumber.SetNumber(counter);
			realNumber.SetNumber(counter);

			if (anim)
			{
				// For example, counts of 1 to 5 set the flag, while 0 or 6 clear it.
				bool bMoreThanOne = counter >= 1;
				bool bLessThanFive = counter <= 5;
				anim.SetBool("bLeftFive", bMoreThanOne && bLessThanFive);
			}
		}
	}
}
