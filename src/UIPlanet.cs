/*
 * Shows one planet slot on the planet index and handles taps on it. UpdateInformation sets the
 * slot index and sprite, Start then decides whether the planet is locked and greys it out.
 * RemoveGreyScaleEvent unlocks the matching planet. ClickPlanet opens the world of an unlocked
 * planet behind a cloud transition, or the unlock view for a locked one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;

public class RemoveGreyScaleEvent : CitrusGameEvent
{
	public int PlanetId;
	public RemoveGreyScaleEvent(int planetId)
	{
		this.PlanetId = planetId;
	}
}

public class UIPlanet : MonoBehaviour
{
	public List<Sprite> arrayOfPlanets;

	public Image planetImage;

	public Material grey;

	bool locked = false;

	/// <summary>
	/// Set by UpdateInformation to the slot number minus one, so it ranges from -1 upward.
	/// </summary>
	int index = -1;

	void Start ()
	{
		// Start runs after UpdateInformation, because the index view calls that right after
		// Instantiate, so index is already set here.
		int current = UserStatusManager.Instance.GetUnlockWorld();
		if(index < GameLevelManager.Instance.GetPlanetCount())
		{
			int maxWorld = GameLevelManager.Instance.MaxWorldOnPlanet(index - 1);
			// With unlocked world 5, a planet whose max world is 8 or more is locked.
			locked = (maxWorld >= current + 3);
			if(locked)
			{
				planetImage.material = this.grey;
			}
		}
	}

	void Update ()
	{

	}

	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<RemoveGreyScaleEvent>(OnRemoveGreyScaleEvent);
	}
	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<RemoveGreyScaleEvent>(OnRemoveGreyScaleEvent);
	}

	void OnRemoveGreyScaleEvent(RemoveGreyScaleEvent e)
	{
		if(e.PlanetId == this.index)
		{
			planetImage.material = null;
			locked = false;
		}
	}
		
	public void UpdateInformation (int i)
	{
		index = i -1;
		// The first and the last slot are empty padding and show no planet.
		if (i == 0 || i == GameLevelManager.Instance.GetPlanetCount() + 2)
		{
			planetImage.gameObject.SetActive(false);
		}
		else
		{
			planetImage.gameObject.SetActive(true);	
			if (i - 1 < arrayOfPlanets.Count)
			{		
				planetImage.sprite = arrayOfPlanets [i - 1];
			}
			else
			{
				// Slots past the sprite list reuse the last sprite.
				planetImage.sprite = arrayOfPlanets[arrayOfPlanets.Count - 1];
			}
			planetImage.SetNativeSize ();
		}
	}

	public void ClickPlanet()
	{
		// Taps count only on the planet currently centered.
		if(!planetImage.GetComponent<UIUpdateScale>().IsInTheCenter())
		{
			return;
		}

		if (index >= GameLevelManager.Instance.GetPlanetCount ())
		{
			return;
		}
		int maxWorld = GameLevelManager.Instance.MaxWorldOnPlanet(index - 1);
		int maxLevel = UserStatusManager.Instance.GetClearedLevel();

		// Until the tutorial levels are cleared, only the first planet slot can be opened.
		if (maxLevel < GameLevelManager.Instance.GetTutorLevelCount() && index > 0)
		{
			return;
		}

		if (!locked)
		{
			if(GameTutorialManager.Instance.RunTutorial)
			{
				CitrusEventManager.instance.Raise(new BlockUserInput(true));
				// During the tutorial input is blocked, the cloud plays after 0.6 s, and input
				// returns as the world opens 0.4 s later.
				UnityTimer.Start(GameMenuMain.Instance, 0.6f, ()=>{
					GameMenuMain.Instance.PlayTransitionCloud();
					UnityTimer.Start(GameMenuMain.Instance, 0.4f, ()=>{
						CitrusEventManager.instance.Raise(new BlockUserInput(false));
						GameMenuMain.Instance.ShowWorldWithIndex (index);
					});
				});
			}
			else
			{
				GameMenuMain.Instance.PlayTransitionCloud();
				UnityTimer.Start(GameMenuMain.Instance, 0.4f, ()=>{
					GameMenuMain.Instance.ShowWorldWithIndex(index);
				});
			}
			GameTutorialMain.Instance.CheckIsTutorialBtn (1);
		}
		else if (GameMenuMain.Instance.NeedUnlockEnteringMap (maxLevel) && index == GameLevelManager.Instance.ChangeLevelToPlanet (maxLevel)) {
			GameMenuMain.Instance.ShowUnlockWorldView(maxWorld - 2);
		}
	}

}
