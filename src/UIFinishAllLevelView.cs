/*
 * Congratulation popup shown when no level is left, with text chosen by whether SpecialLevel is 0.
 * Given a callback, Close disables the buttons and runs it instead of closing.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
public class UIFinishAllLevelView : UIMoveAnimationView {


	public Text infoText;
	Callback callback;
	public void ShowWithCallback(Callback cb = null){
		Show ();
		callback = cb;
		if (GameLevelManager.Instance.SpecialLevel == 0) {
			infoText.text = "Memorable moment! \nYou've completed \nall levels so far! \nNew levels will come soon!\u0003"; 
		} else {
			infoText.text = "Memorable moment! \nYou've completed \nall event levels! "; 
		}
	}
	public override void Close(){
		if (callback == null) {
			base.Close ();
		} else {
			ToggleButtonActive(false);
			callback ();
		}
	}

}
