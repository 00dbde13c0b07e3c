/*
 * Drives a reusable UI cell made of an image, an optional top and bottom label and an optional
 * Button. SetUIObject stores the id, sprite and top text, and the SetSelfButton overloads wire the
 * Button on the same GameObject. A handler can also be stored with SetButtonCallback and fired
 * later through RunCallback or RunCallbackAll.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using DG.Tweening;

public class UIObject : MonoBehaviourEx
{
	public Image Img;
	public Transform TopInfo = null;
	public Transform BottomInfo = null;


	/// <summary>
	/// Stays -1 until SetUIObject is called.
	/// </summary>
	int id = -1;
	public int Id
	{
		get { return id; }
	}

	public void SetUIObject(int id, Sprite sprite, string text)
	{
		this.id = id;
		this.Img.sprite = sprite;
		this.SetTopText(text);
	}

	public void SetTopText(string text)
	{
		// A null or empty text hides the whole label object instead of showing a blank one.
		this.TopInfo.gameObject.SetActive(!string.IsNullOrEmpty(text));
		UIUtility.SetText(this.TopInfo, text);
	}
	public void SetBottomText(string text)
	{
		this.BottomInfo.gameObject.SetActive(!string.IsNullOrEmpty(text));
		UIUtility.SetText(this.BottomInfo, text);
	}

	public void SetSelfButton(Callback<UIObject, Button> btnClick)
	{
		Button btn = this.GetComponent<Button>();
		if(btn)
		{
			// Clearing first means repeated calls replace the handler instead of stacking
			// listeners. If there is no Button on this GameObject, the call does nothing.
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener( 
				delegate ()
			{
				btnClick(this, btn);
			} );
		}
	}
	public void SetSelfButton(Callback<int> btnClick)
	{
		Button btn = this.GetComponent<Button>();
		if(btn)
		{
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener( 
				delegate ()
			{
				// The id is read when the click happens, so a later SetUIObject changes the value
				// reported.
				btnClick(this.id);
			} );
		}
	}
	public void SetSelfButton(Callback btnClick = null)
	{
		Button btn = this.GetComponent<Button>();
		if(btn)
		{
			btn.onClick.RemoveAllListeners();
			// With no argument this overload only removes the existing listeners.
			if(btnClick != null)
			{
				btn.onClick.AddListener( 
					delegate ()
				{
					btnClick();
				} );
			}
		}
	}

	protected Callback<int> btnCallback = null;
	/// <summary>
	/// Only stores the handler; nothing is attached to a Button until RunCallback is called by
	/// other code.
	/// </summary>
	public void SetButtonCallback(Callback<int> btnClick)
	{
		btnCallback = btnClick;
	}
	protected Callback<UIObject, Button> btnCallbackAll = null;
	public void SetButtonCallback(Callback<UIObject, Button> btnClick)
	{
		btnCallbackAll = btnClick;
	}
	public void RunCallback()
	{
		if(btnCallback != null)
		{
			btnCallback(this.Id);
		}
	}
	public void RunCallbackAll(Button btn)
	{
		if(btnCallbackAll != null)
		{
			btnCallbackAll(this, btn);
		}
	}
}
