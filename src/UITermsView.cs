/*
 * Popup that starts a fixed-price in-app payment, opens an external page, and closes itself when a
 * card-reward popup reports that it has closed. It listens for that event only while enabled,
 * because subscribing and unsubscribing are paired in OnEnable and OnDisable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using PelviRio;

public class UITermsView : UIMoveAnimationView {

	public UITermsView() {}

	private void Start() {
    }

    private void Update() {
        
    }

    private void OnEnable() {

		CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>( OnCardRewardPostCloseEvent );

	}

	private void OnDisable() {
		
		CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>( OnCardRewardPostCloseEvent );

	}

	public void Purchase() {
		// The price, product identifier and trailing number are all literals, so changing the
		// offer means editing this call.
		NetworkHost.Instance.iapController.ProcessPayment(3.99f, "com.valvitix.renewweeklycard", 1000);
	}

	public void TermsOfUse() {
		Application.OpenURL("http://www.studio.example/studio_pp.html");
	}

	private void OnCardRewardPostCloseEvent( CardRewardPostCloseEvent e ) {
		Close();
	}

}
