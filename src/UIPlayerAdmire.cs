/*
 * Picks and plays a praise popup for a round. GetAdmire maps the scene's pop count to a level, and
 * Play shows the matching image and sound, then hides everything and calls onComplete after
 * AnimationTime. PlayerAdmirePlaying reports whether any praise image is still shown.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIPlayerAdmire : MonoBehaviour
{
	public enum AdmireType
	{
		None = -1,
		Sad,
		Good,
		Excellent,
		Amazing,
		Count
	}

	[SerializeField]
	Image Good;
	[SerializeField]
	Image Excellent;
	[SerializeField]
	Image Amazing;

	[SerializeField]
		string SFXGoodName;
	[SerializeField]
		string SFXExcellentName;
	[SerializeField]
		string SFXAmazingName;

	[SerializeField]
		float AnimationTime = 1.5f;

	void Start ()
	{

	}

    void Update()
    {

    }

	public static AdmireType GetAdmire(PuzzleSceneInstance scene)
	{
		// Sad is never returned; fewer than 10 pops give None.
		AdmireType type = AdmireType.None;
		int nPopCount = scene.GamePuzzleInfo.PopCount;
		// 20 or more pops give Amazing, 15 to 19 Excellent, 10 to 14 Good.
		if(nPopCount >= 20)
		{
			type = AdmireType.Amazing;
		}
		else if(nPopCount >= 15)
		{
			type = AdmireType.Excellent;
		}
        else if (nPopCount >= 10)
        {
            type = AdmireType.Good;
        }
		return type;
	}

	public void Play(Callback onComplete, AdmireType type)
	{
		gameObject.SetActive(true);
		Good.gameObject.SetActive(type == AdmireType.Good);
		Excellent.gameObject.SetActive(type == AdmireType.Excellent);
		Amazing.gameObject.SetActive(type == AdmireType.Amazing);
		if(type == AdmireType.Good)
		{
			Singleton<GameSoundManager>.Instance.PlaySFX(SFXGoodName);
		}
		else if(type == AdmireType.Excellent)
		{
			Singleton<GameSoundManager>.Instance.PlaySFX(SFXExcellentName);
		}
		else if(type == AdmireType.Amazing)
		{
			Singleton<GameSoundManager>.Instance.PlaySFX(SFXAmazingName);
		}
		// With None the object is activated with all images hidden and no timer, so onComplete is
		// not called.
		if(type != AdmireType.None)
		{
			// The timer runs on GameMain.Instance.
			UnityTimer.Start(GameMain.Instance, AnimationTime, ()=>{

				gameObject.SetActive(false);
				Good.gameObject.SetActive(false);
				Excellent.gameObject.SetActive(false);
				Amazing.gameObject.SetActive(false);
				if(onComplete != null)
				{
					onComplete();
				}
			});
		}
	}

	public bool PlayerAdmirePlaying()
	{
		// Checks the images' own active flags, so it works even if the parent is inactive.
		return Good.gameObject.activeSelf || Excellent.gameObject.activeSelf || Amazing.gameObject.activeSelf;
	}
}
