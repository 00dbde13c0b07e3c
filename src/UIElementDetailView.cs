using UnityEngine;
using UnityEngine.UI;
using PelviRio;


/// <summary>
/// Placeholder view with no behaviour beyond its base popup.
/// </summary>
public class UIElementDetailView : UIMoveAnimationView
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
