using UnityEngine;

/// <summary>
/// Waits until a condition holds, then starts and runs the wrapped task; the trigger finishes when
/// the task does.
/// </summary>
public class KismetTrigger : KismetTask
{
	public delegate bool KismetEvaluation();

	/// <summary>
	/// Create Trigger with explicit auto reset state
	/// </summary>
	public KismetTrigger(KismetEvaluation cond, KismetTask task, bool autoreset)
	{
		mEvaluator = cond;
		mTween = task;
		mAutoReset = autoreset;
	}

	public KismetTrigger(KismetEvaluation cond, KismetTask task)
	{
		mEvaluator = cond;
		mTween = task;
		// Without auto reset the trigger fires only once per Start.
		mAutoReset = false;
	}

	/// <summary>
	/// On Reset
	/// </summary>
	/// <param name="evt"> </param>
	/// <returns></returns>
	public KismetTask OnReset(KismetTaskEvent evt)
	{
		mOnReset = evt;
		return this;
	}

	/// <summary>
	/// On Trigger
	/// </summary>
	/// <param name="evt"> </param>
	/// <returns></returns>
	public KismetTask OnTrigger(KismetTaskEvent evt)
	{
		mOnTrigger = evt;
		return this;
	}

	/// <summary>
	/// Called by Kismet for TaskBeginEvent
	/// </summary>
	public override void Start()
	{
		base.Start();
		// Re-arms the trigger each time it starts.
		mExecuted = false;
	}
	
	/// <summary>
	/// Called by Kismet, return true if done.
	/// </summary>
	/// <returns></returns>
	public override bool Update()
	{
		if (Done) return true;

		// The condition is checked every update until the trigger fires, so it must be cheap and
		// free of side effects.
		if (mEvaluator() && !mExecuted)
		{
			mExecuted = true;
			mTween.Start();

			if (mOnTrigger != null)
				mOnTrigger();	// fire event
		}

		if (!mExecuted || !mTween.Update()) return false;

		// With auto reset the flag clears once the wrapped task is done, so the trigger can fire
		// again on a later update and never finishes by itself.
		if (mAutoReset)
		{
			if (mOnReset != null)
				mOnReset();				
			mExecuted = false;
			return false;
		}
		
		// Once fired, the result depends on the wrapped task; FireFinishEvent runs only after that
		// task reports done.
		return FireFinishEvent();
	}
    
	protected KismetTaskEvent mOnTrigger;
	protected KismetTaskEvent mOnReset;

	protected KismetEvaluation mEvaluator;
	protected KismetTask mTween;
	protected bool mAutoReset = true;
	protected bool mExecuted = true;
};

/// <summary>
/// Fires when an Animator bool becomes true and sets it back to false on firing, so one raise of
/// the signal starts the task once.
/// </summary>
public class KismetAnimParamTrigger : KismetTrigger
{
	public KismetAnimParamTrigger(Animator animator, string signal, KismetTask task):base(
		delegate() {
			return animator.GetBool(signal); },
			task
	) {

		OnTrigger(delegate() {
			animator.SetBool(signal, false);
		});
	}
};
