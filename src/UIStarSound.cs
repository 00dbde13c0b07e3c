/*
 * Plays a clip per star and raises an UpdateStarInfoEvent carrying that star number, but only for
 * stars up to the count set by SetStarCount; UpdateStarInfoEvent is the event type carrying that
 * message.
 */
using UnityEngine;
using PelviRio;

public class UpdateStarInfoEvent : CitrusGameEvent
{
    public int starCount;
    public bool bPostTreasure;

    public UpdateStarInfoEvent(int star, bool bTreasure)
    {
        starCount = star;
        bPostTreasure = bTreasure;
    }
}


public class UIStarSound : MonoBehaviour {

    public string star1ClipName;
    public string star2ClipName;
    public string star3ClipName;

    /// <summary>
    /// Defaults to 3, so all three Finished methods act until SetStarCount lowers it; with 1, only
    /// Star1Finished plays and raises its event.
    /// </summary>
    int starCount = 3;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

    public void SetStarCount(int count)
    {
        starCount = count;
    }

    public void Star1Finished()
    {
        if (starCount >= 1)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(star1ClipName);
            CitrusEventManager.instance.Raise(new UpdateStarInfoEvent(1, false));
        }
    }

    public void Star2Finished()
    {
        if (starCount >= 2)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(star2ClipName);
            CitrusEventManager.instance.Raise(new UpdateStarInfoEvent(2, false));
        }
    }

    public void Star3Finished()
    {
        if (starCount >= 3)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(star3ClipName);
            CitrusEventManager.instance.Raise(new UpdateStarInfoEvent(3, false));
        }
    }
}
