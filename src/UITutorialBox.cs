/*
 * Tutorial speech box that shows a head or picture sprite and one or two text blocks, driven by an
 * Animator and by calls from the tutorial controller. SetMode picks mode 1, with a head image and
 * one text, or mode 2, with a picture and an extra text. It must be called before UpdateImage and
 * UpdateText for them to use that mode. OnFinish, NextButtonPressed and OnCompleteShow forward to
 * GameTutorialMain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PelviRio;

public class UITutorialBox : MonoBehaviour {

	public Image headImage;
	public Image image;
	public List<Sprite> headList;
	public List<Sprite> imageList;
	/// <summary>
	/// Shared by both modes: it is indexed by faceIndex-1 in mode 1 and by imageIndex-1 in the
	/// picture mode.
	/// </summary>
	public List<Vector2> positionList;
	public Text normalText;
	public Text extraText;

	/// <summary>
	/// Set when the box is shown and cleared only in OnFinish; ShowBox(false) leaves it true.
	/// </summary>
	private bool isShow;
	private Animator anim;
	/// <summary>
	/// 1 uses the head image. Any other value takes the picture branch in UpdateImage, while
	/// UpdateText adds the extra text only for 2.
	/// </summary>
	private int nBoxMode = 1;

	// Use this for initialization
	void Start () {
		// Cached here, so ShowBox called before Start skips the animator.
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowBox(bool bShow) {
		if(anim != null) {
			anim.SetBool("bShow", bShow);
		}

		if(bShow)
			isShow = true;
	}

	public void SetLocation(int nAnimationMode) {
		// Looks up the Animator itself, so it works even before Start has cached one.
		Animator anim = GetComponent<Animator>();
		if(anim != null) {
			anim.SetInteger("nAnimationMode", nAnimationMode);
		}
	}

	/// <summary>
	/// Indexes are 1-based: faceIndex 1 picks headList[0] and positionList[0].
	/// </summary>
	public void UpdateImage(int faceIndex, int imageIndex) {
		if(nBoxMode == 1) {
			if(headImage != null) {
				headImage.GetComponent<RectTransform>().anchoredPosition = positionList[faceIndex - 1];
				headImage.sprite = headList[faceIndex - 1];
				headImage.SetNativeSize();
			}
		}
		else {
			image.sprite = imageList[imageIndex - 1];
			image.GetComponent<RectTransform>().anchoredPosition = positionList[imageIndex - 1];
			image.SetNativeSize();
		}
	}

	public void UpdateText(GameDataTutorial.TutorialStep data) {
		RectTransform firstTransform = normalText.GetComponent<RectTransform>();
		RectTransform secondTransform = null;
		
		if(nBoxMode == 2) {
			secondTransform = extraText.GetComponent<RectTransform>();
		}
				
		// Localized fonts keep their prefab styling; the default-font path switches to the
		// built-in Arial with a fixed size, line spacing and colour.
		if(!GameUtility.NeedUsingDefaultFont()) {			
			normalText.text = data.GetLocalizedText();

			if(nBoxMode == 2) {

				// Non-English text uses 0.84, and the width is divided by it. 925/0.84 ≈ 1101 wide
				// at a scale of 0.95*0.84 ≈ 0.8 gives about 879 on screen, the same as 925*0.95 in
				// English.
				float scale = I2.Loc.LocalizationManager.CurrentLanguage == "English (United States)" ? 1f : 0.84f;

				extraText.rectTransform.sizeDelta = new Vector2(925f / scale, 195f);
				normalText.rectTransform.sizeDelta = new Vector2(925f / scale, 195f);
				extraText.transform.localScale = Vector3.one * 0.95f * scale;
				normalText.transform.localScale = Vector3.one * 0.95f * scale;

				extraText.text = data.GetLocalizedExtraText();

				//  extra text need to up
				firstTransform.localPosition = new Vector3(1, 494, 0);
				secondTransform.localPosition = new Vector3(-1, -128, 0);
			}
			else {
				firstTransform.localPosition = new Vector3(126, -139, 0);
			}

		}
		else{
			normalText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			normalText.fontSize = 70;
			normalText.lineSpacing = 1;
			normalText.color = new Color(0.545f, 0.373f, 0.396f);
			normalText.text = data.GetLocalizedText();

			if(nBoxMode == 2) {
				extraText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
				extraText.fontSize = 70;
				extraText.lineSpacing = 1;
				extraText.color = new Color(0.545f, 0.373f, 0.396f);
				extraText.text = data.GetLocalizedExtraText();
				// The default-font layout places both texts lower than the localized-font layout
				// (450 and -162 instead of 494 and -128).
				firstTransform.localPosition = new Vector3(1, 450, 0);
				secondTransform.localPosition = new Vector3(-1, -162, 0);
			}
			else {
				firstTransform.localPosition = new Vector3(126, -139, 0);
			}
		}
	}

	public void SetMode(int mode) {
		nBoxMode = mode;
	}

	public void OnFinish() {
		isShow = false;
		// Reports delay step 2 as done, then hides every tutorial component if the tutorial is no
		// longer running.
		GameTutorialMain.Instance.CheckIsDeleyDone(2);
		if(!GameTutorialManager.Instance.RunTutorial)
			GameTutorialMain.Instance.HideAllComponents();
	}

	public void NextButtonPressed() {
		// The next button passes 1, whereas the tutorial mask passes -1 for its click.
		GameTutorialMain.Instance.CheckIsTutorialBtn(1);
	}

	public void OnCompleteShow() {
		GameTutorialMain.Instance.StartType();
	}

	public bool IsTutorialShow() {
		return isShow;
	}

	public void CharAnimation() {
		anim.SetTrigger("bChar");
	}
}
