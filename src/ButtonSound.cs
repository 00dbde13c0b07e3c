/*
 * Plays a click sound through the GameSoundManager singleton when the Button on this object is
 * clicked. Start picks the close sound name when CloseButton is set, so later changes to the flag
 * have no effect.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonSound : MonoBehaviour {

	public bool CloseButton = false;
	// Use this for initialization
	void Start () {
		Button btn = GetComponent<Button>();
		if(btn)
		{
			if(!CloseButton)
			{
				btn.onClick.AddListener(()=>{
					PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(PelviRio.Singleton<GameSoundManager>.Instance.defaultButtonSoundName);
				});
			}
			else
			{
				btn.onClick.AddListener(()=>{
					PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(PelviRio.Singleton<GameSoundManager>.Instance.defaultButtonCloseSoundName);
				});
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
