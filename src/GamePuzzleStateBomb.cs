/*
 * Shows a bomb's remaining count, Life minus Counter, as text each frame and plays a sound
 * whenever that count changes, then runs the base dead check.
 */
using UnityEngine;

public class GamePuzzleStateBomb : GamePuzzleState
{

	// Use this for initialization
	private int mCount;
	[SerializeField] private string SFXHPDownName;

	void Start () 
	{
		// Recording the first count here means no sound plays on the first frame.
		mCount = State.Life - State.Counter;
	}

    // Update is called once per frame
    protected override void Update ()
    {
        int count = State.Life - State.Counter;

		if (count != mCount)
		{
			PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(SFXHPDownName);
			mCount = count;
		}

		UIUtility.SetText(transform, count.ToString());
        base.Update();
	}
}
