using UnityEngine;

/// <summary>
/// Adds nothing of its own; Awake from UnityScene registers it as the current scene.
/// </summary>
public class GameSceneLoading : UnityScene {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
