/*
 * Stretches a height-matched CanvasScaler's reference height on screens taller than 16:9 so its
 * reference width stays at 1080.
 */
using UnityEngine;

public class IphoneXFix : MonoBehaviour {
	private UnityEngine.UI.CanvasScaler scaler;
	void Awake () 
	{
		scaler = GetComponent<UnityEngine.UI.CanvasScaler> ();
		if (scaler == null)
			return;

		//看看设备的长宽高是不是1920 x 1080的
		bool largeHeight = Screen.width * 1920 < Screen.height * 1080;
		// A 1125 by 2436 screen counts as taller, since 1125*1920 is below 2436*1080, and gets a
		// reference of 1080 by about 2339.
		if (largeHeight && scaler.matchWidthOrHeight > 0.9f)
		{
			scaler.referenceResolution = new Vector2 (1080, 1080f * Screen.height / Screen.width);
		}
	}

	void Start () {
		
	}

	void Update () {
		
	}
}
