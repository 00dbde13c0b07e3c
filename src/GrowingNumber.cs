/*
 * Animates a displayed integer counting up toward a target. Add and AddTo set the target and reset
 * the speed, Update steps the value each frame and writes it as text, and Set jumps straight to a
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrowingNumber : MonoBehaviour {
	
	[SerializeField] float MaxTime = 1;
	[SerializeField] float NumberAddInSecond = 100;
	[SerializeField] Text NumberText;
	int mTarget;
	int mCurrent;
	int mLast;
    float mCurrentSpeed;

    void Awake ()
    {
        mCurrent = 0;
        mTarget = mCurrent;
        mLast = mCurrent;
    }
	
    void Update() {
        mLast = mCurrent;
		int tDiff = mTarget - mCurrent;
		if(tDiff > 0) {
			if(mCurrentSpeed == 0) {
				// The speed is chosen once per target. With MaxTime 1 and rate 100, a gap of 50
				// runs at 100 per second, while a gap of 500 runs at 500, so large gaps finish in
				// about MaxTime.
				mCurrentSpeed = (MaxTime*NumberAddInSecond > tDiff) ?  NumberAddInSecond : (tDiff/MaxTime);
			}
			// The cast truncates each frame's step, so 100 per second at 60 fps adds 1 per frame
			// rather than 1.67. Each step adds at least 1.
			mCurrent += Mathf.Max(1, (int)(mCurrentSpeed * Time.deltaTime));
			if (mCurrent > mTarget)
            {
				mCurrent= mTarget;
			}
			if(NumberText != null) {
				UIUtility.SetText(transform, mCurrent.ToString());
			}
		}
		else if(tDiff < 0) {
			// Decreases are not animated; the value drops to the target in one frame.
			mCurrent = mTarget;
			if(NumberText != null) {
				UIUtility.SetText(transform, mTarget.ToString());
			}
		}
	}

	public void Add(int toAdd) {
		if(toAdd != 0) {
			// The offset counts from the shown value, not the pending target.
			mTarget = mCurrent + toAdd;
			mCurrentSpeed = 0;
		}
	}
	public void AddTo(int to) {
		if(mTarget != to) {
			mTarget = to;
			mCurrentSpeed = 0;
		}
	}
	public int GetCurrent() {
		return mCurrent;
	}
    public int GetLast()
    {
        return mLast;
    }
	public bool IsGrowing() {
		return mCurrent != mTarget;
	}
    public void Set(int to)
    {
        // All three values match, so IsGrowing turns false and Update does nothing.
        mTarget = mCurrent = mLast = to;
    }
}
