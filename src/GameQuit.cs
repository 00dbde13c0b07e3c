using UnityEngine;

public class GameQuit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is also the Android back button; the app quits only when no popup is open, so
		// back closes popups first.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GameInitLoading.Instance.HaveNoPopups()) {
		 		Application.Quit ();
			}
		}
	}
}
