/*
 * When a banner ad is present, sizes this rect to the banner height and raises it by half that
 * height.
 */
using UnityEngine;

public class UIPanAdjustment : MonoBehaviour
{
	void Awake()
	{
		if(GameLevelManager.Instance.HaveBanner)
		{
			RectTransform rt = GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(0.0f, ADBannnerBlock.ADBannerHeight / 2);
			rt.sizeDelta = new Vector2(0.0f, ADBannnerBlock.ADBannerHeight);
		}
	}
		
	void Update ()
	{
	
	}
}
