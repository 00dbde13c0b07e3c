/*
 * Shows a countdown button for the current pack sale and refreshes it every second. StartToUpdate
 * stops any running loop before it starts a new one, so only one timer chain runs. OnClick raises
 * ShowPackSaleEvent for the last sale read, and HideButton stops the loop and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PelviRio;
using DG.Tweening;
using GameUtilities;
using System;

public class UIPackSale : MonoBehaviour
{
	public Transform root;
	public Text timer;

	GameDataPackSale currentSale;

	void Start ()
	{

	}

	public void StartToUpdate ()
	{
		StopAllCoroutines ();
		StartCoroutine (crUpdateTime ());
	}

	IEnumerator crUpdateTime ()
	{
		GameDataPackSale sale = GamePackSaleManager.Instance.GetCurrentPackSale ();
		currentSale = sale;
		root.gameObject.SetActive (sale != null);
		if (sale != null) {

			long begin = Math.Max (0L, UserStatusManager.Instance.GetLastPackSaleTick ());
			// The end is the stored start tick plus the sale duration; when it falls on another
			// day of the month than now, it is cut back to that day's midnight.
			DateTime end = DateTime.MinValue.AddTicks (begin).AddHours ((double)sale.Duration);
			DateTime now = UnbiasedTime.Instance.Now ();
			if (end.Day != now.Day) {
				end = new DateTime (end.Year, end.Month, end.Day);
			}
			if (end.CompareTo (now) > 0) {

				TimeSpan left = end - now;
				// Hours are the total, not the hour part, so 26 h 5 min 9 s shows "26:05:09".
				timer.text = string.Format ("{0:00}", (int)left.TotalHours) + ":" + string.Format ("{0:00}", left.Minutes) + ":" + string.Format ("{0:00}", left.Seconds);
			} else {
				timer.text = "00:00:00";
			}
		}
		yield return new WaitForSeconds (1f);
		// Each pass starts a new coroutine after one second, which keeps the loop running until
		// StopAllCoroutines is called.
		StartCoroutine (crUpdateTime ());
	}

	public void OnClick ()
	{
		if (currentSale != null) {
			CitrusEventManager.instance.Raise (new ShowPackSaleEvent (currentSale));
		}
	}

	public void HideButton ()
	{
		StopAllCoroutines ();
		root.gameObject.SetActive (false);
	}
}
