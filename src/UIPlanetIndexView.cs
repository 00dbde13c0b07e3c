/*
 * Builds the planet list, planet count plus three slots, registers each planet image with the map
 * HUD and then initializes centering.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlanetIndexView : MonoBehaviour
{
	public Transform planetGrid;
	public GameObject planetPrefab;
	public CenterOnChild centerFunc;

	void Start ()
	{
		for (int i = 0; i < GameLevelManager.Instance.GetPlanetCount() + 3; ++i)
		{
			GameObject go = Instantiate (planetPrefab);
			go.transform.SetParent (planetGrid, false);
			UIPlanet script = go.GetComponent<UIPlanet> ();
			script.UpdateInformation (i);
			GameMenuMain.Instance.mapHud.locators.Add(script.planetImage.GetComponent<RectTransform>());
		}
		// Centering is started only after all slots exist.
		centerFunc.Init();
	}

	void Update ()
	{
	
	}
}
