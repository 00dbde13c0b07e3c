/*
 * Launches each diamond in the list as a staggered fly effect by raising one gift-gaining event
 * per diamond, then destroys its own object once the last flight should be over. The Animator is
 * disabled before the coroutine starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
      
//獲得鑽石時的動畫
public class DiamondGroupAnimation : MonoBehaviour {

    public List<GameObject> diamonds;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {

    }

    public void diamondStartFly()
    {
        GetComponent<Animator> ().enabled = false;
        StartCoroutine (crDiamondFly ());
    }

    IEnumerator crDiamondFly()
    {
        float delay = 0.04f;
        float flyAnimation = 0.3f;
        float jump = 100;
        for (int i = 0; i < diamonds.Count; ++i)
        {
            CitrusEventManager.instance.Raise(new PlayMapGiftGainingEvent (diamonds [i], 1, flyAnimation, 0, jump, DG.Tweening.Ease.OutQuad, true));
            yield return new WaitForSeconds(delay);
        }

        // Waits one flight length after the last launch, so with 5 diamonds the object lives 5 *
        // 0.04 + 0.3 = 0.5 seconds.
        yield return new WaitForSeconds(flyAnimation);
        Destroy(gameObject);
    }
}
