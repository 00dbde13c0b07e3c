using UnityEngine;

public class UIVersionView : UIMoveAnimationView {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This only closes the view.
	/// </summary>
	public void LoadThemeView()
	{	
		Close();
	}	
}
