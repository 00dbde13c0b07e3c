/*
 * Holds a playing flag that StartPlaying and EndPlaying set and UIGiftPackageView polls each
 * frame. It also plays the sound named by clipName through the sound manager.
 */
using UnityEngine;
using PelviRio;

public class UIGiftAnimation : MonoBehaviour {

	public string clipName;

	bool IsPlaying;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartPlaying()
    {
        IsPlaying = true;
    }

    public void EndPlaying()
    {
        IsPlaying = false;
    }

    public bool IsAnimationPlaying()
    {
        return IsPlaying;
    }

    public void PlaySound()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(clipName);
    }
}
