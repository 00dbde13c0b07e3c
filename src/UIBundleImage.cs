/*
 * Fills the attached Image or RawImage each time the object is enabled. In the special level with
 * bUseSpecial set, the Image shows specialSprite; if none is assigned, it turns clear and takes
 * paddingSprite. Otherwise it shows the default sprite or texture in white, optionally at native
 * size, or goes clear when none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBundleImage : MonoBehaviour {
	public Sprite paddingSprite;
	public Sprite defaultSprite;

	public string spriteName;
	public bool bNativeSize = false;
	public bool bTryUseDefault = false;
	public bool bIsRawImage = false;
	
	private Image image;

	public Texture defaultTexture;
	private RawImage rawImage;

	public bool bUseSpecial = false;
	public Sprite specialSprite;
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		UpdateImage();
	}

	void UpdateImage() {
		// The RawImage path ignores the special-level and padding settings.
		if (bIsRawImage) {
			UpdateRawImage();
			return;
		}
		// The component is looked up once and reused on later enables.
		if (image == null) {
			image = GetComponent<Image>();
		}

		//如果要使用特殊图片
		if (bUseSpecial && GameLevelManager.Instance.SpecialLevel == (int)ConstantData.eSpecialLevelIndex.special1) {
			//如果没有加载得到该特殊图片
			if(specialSprite == null){
				//设置图片为透明
				image.color = Color.clear;
				if (paddingSprite != null) {
					image.sprite = paddingSprite;
				}
			}else{
				//否则设置为白色 就直接显示精灵图片(可以不是白色)
				image.color = Color.white;
				image.sprite = specialSprite;
			}
			return;
		}

		string theme = UserStatusManager.Instance.GetCurrentThemeType();
		Sprite sprite = null;
		//将defaultSprite公有变量里假如的图片赋予到sprite上
		if(defaultSprite != null){
			sprite = defaultSprite;
		}

		// if not get from asset bundle, try use default bundle
		if (bTryUseDefault && sprite == null && defaultSprite != null) {
			sprite = defaultSprite;
		}
		// Clearing the color hides the image while paddingSprite, when set, keeps its slot filled.
		if (sprite == null) {
			image.color = Color.clear;
			if (paddingSprite != null) {
				image.sprite = paddingSprite;
			}
		} else {
			image.color = Color.white;
			image.sprite = sprite;
			if (bNativeSize) {
				image.SetNativeSize();
			}
		}
	}
	
	void UpdateRawImage() {
		if (rawImage == null) {
			rawImage  = GetComponent<RawImage>();
		}
		string theme = UserStatusManager.Instance.GetCurrentThemeType();

		Texture texture = null;
		if(defaultTexture != null){
			texture = defaultTexture;
		}
		// if not get from asset bundle, try use default bundle
		if (bTryUseDefault && texture == null && defaultTexture != null) {
			texture = defaultTexture;
		}
		if (texture == null) {
			rawImage.color = Color.clear;

		} else {
			rawImage.color = Color.white;
			rawImage.texture = texture;
			if (bNativeSize) {
				rawImage.SetNativeSize();
			}
		}
	}
}
