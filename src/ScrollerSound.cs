using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollerSound : MonoBehaviour,IBeginDragHandler {

	public string clipName;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Plays the sound once per drag start, not during the drag.
	/// </summary>
	public void OnBeginDrag(PointerEventData data)
	{	
		PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(clipName);
	}
}
