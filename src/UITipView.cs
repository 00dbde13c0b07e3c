/*
 * Message popup with one Yes button; its handler is rebound on every SetupInformation call and
 * cleared on close.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;

public class UITipView : UIMoveAnimationView {

	public Text message;
	public Button YesButton;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetupInformation(string info, Callback cb) {
		message.text = info;
		YesButton.onClick.RemoveAllListeners();
		// cb must be non-null; it runs after Close has already removed the listeners.
		YesButton.onClick.AddListener(()=>{
			Close();
			cb();
		});
	}

	public override void Close() {
		base.Close();
		YesButton.onClick.RemoveAllListeners();
	}

}
