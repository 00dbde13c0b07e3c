/*
 * Character slot with a check mark. SetCharacter loads the ally's image and name, clears the slot
 * for id -1, and skips when the id is unchanged. The three-argument form also makes clicks toggle
 * the check. With unique set, checking this slot unchecks the one recorded in
 * UILoadLevelView.activeCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacter : UIObject {
	public Image checkImg;
	private bool isChecked;

	public bool IsChecked {
		get {
			return isChecked;
		}
	}

	public void SetCharacter(int id, bool showCheck, bool unique=false) {
		this.SetCharacter(id, true);
		Button b = GetComponent<Button>();
		// Removing old listeners first stops repeated setup from stacking toggles.
		b.onClick.RemoveAllListeners();
		b.onClick.AddListener(()=>{
			ShowCheckPic(unique);
		});
	}

	public void SetCharacter(int id, bool isShow=true) {
		if(Id==id) {
			return;
		}

		if (id == -1) {
			SetUIObject(id, null, string.Empty);
		} else {
			SetUIObject(id, UIUtilityManager.GetCharacterImage(id), GameSkillManager.Instance.LoadAlly(id).Name);
		}
	}

	void Start () {
		if (checkImg) {
			checkImg.gameObject.SetActive(isChecked);
		}
	}

	public void ShowCheckPic(bool unique=false){
		isChecked = !isChecked;
		if(isChecked) {
			if (unique) {
				UICharacter oC = UILoadLevelView.activeCharacter;
				if (oC && oC != this && oC.IsChecked) {
					oC.ShowCheckPic();
				}
				UILoadLevelView.activeCharacter = this;
			}
		}
		checkImg.gameObject.SetActive(isChecked);
		checkImg.sprite=UIUtilityManager.GetUICheckImage(isChecked);
	}

	public void HiddenPet(){
	}
}
