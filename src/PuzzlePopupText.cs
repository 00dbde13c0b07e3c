/*
 * Floating score text. ShowPopupText acts only on the score type: it writes "+number", moves the
 * text under the given layer, and tweens it upward. After 0.9 seconds GameMain.UnloadObject
 * removes it.
 */
using PelviRio;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class PuzzlePopupText : MonoBehaviourEx
{
	/// <summary>
	/// Offset of 100 local units upward, applied relative to the start point through SetRelative.
	/// </summary>
	private static Vector3 Step1 = new Vector3(0, 100, 0);
	public enum PopupType { None, PT_Score, PT_Text }

	void Awake()
	{
	}

	public void ShowPopupText(string s, Vector3 position, Transform layer, PopupType pt)
	{
        // PT_Text and None show nothing.
        if (pt == PopupType.PT_Score)
        {
            this.ShowAddScore(s, position, layer);
        }
	}

    private void ShowAddScore(string number, Vector3 position, Transform layer)
    {
        string text = "+" + number;
        this.ShowText(text, position, layer);
    }

	private void ShowText(string s, Vector3 position, Transform layer)
	{
		GetComponent<Text>().text = s;
		transform.SetParent(layer);
		// Starts 0.1 world units above the given point; scale is reset after reparenting.
		transform.position = position + Vector3.up * 0.1f;
		transform.localScale = Vector3.one;
		transform.DOLocalMove(Step1, 0.9f).SetRelative();
		
		// The timer matches the tween's 0.9 seconds, so the text is removed as the rise ends.
		UnityTimer.Start(GameMain.Instance, 0.9f, () => { HideText(); });
	}

	public void HideText()
	{
		GameMain.UnloadObject(this.gameObject);
	}
}
