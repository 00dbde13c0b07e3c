/*
 * Keeps a free button visible only while UIDiamondView.CanWatchAd reports true, rechecking once a
 * second while enabled.
 */
using UnityEngine;
using System.Collections;
using PelviRio;

public class UIShopButton : MonoBehaviour
{
    public GameObject freeButton;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    private void OnEnable()
    {
        freeButton.SetActive(false);
        StartCoroutine(crUpdateFreeButton());
    }

    void OnDisable()
    {
        // Stopping all coroutines ends the self-restarting check; OnEnable hides the button and
        // starts a fresh one.
        StopAllCoroutines();
    }

    IEnumerator crUpdateFreeButton()
    {
        freeButton.SetActive(UIDiamondView.CanWatchAd());

        yield return new WaitForSeconds(1f);
        StartCoroutine(crUpdateFreeButton());
    }
}
