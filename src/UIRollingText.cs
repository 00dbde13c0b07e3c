/*
 * Scrolls a Text leftward when its preferred width plus endingBuffer exceeds the width its rect
 * had at Start. It waits before each pass, snaps back after it, and then repeats.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIRollingText : MonoBehaviour
{
    public Text rollingText;
    public float rollingSpeed;
    public float appearDelayTime;
    public float refreshDelayTime;
    public float endingBuffer;

    private float textWidth;
    private float actualWidth;
    // Use this for initialization
    void Start()
    {
        textWidth = rollingText.rectTransform.sizeDelta.x;
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void Reset(string newString)
    {
        rollingText.rectTransform.anchoredPosition = Vector2.zero;
        rollingText.text = newString;
        StopAllCoroutines();
        if(rollingText.preferredWidth + endingBuffer > textWidth && gameObject.activeInHierarchy)
        {
            StartCoroutine(crRolling());
        }
    }

    IEnumerator crRolling()
    {
        yield return new WaitForSeconds(appearDelayTime);
        // Moves rollingSpeed units per frame until the text's right end plus the buffer fits
        // within textWidth; e.g. width 300, buffer 20, textWidth 200 and speed 2 stop at x = -120
        // after 60 frames.
        while(rollingText.preferredWidth + endingBuffer + rollingText.rectTransform.anchoredPosition.x > textWidth)
        {
            rollingText.rectTransform.anchoredPosition += new Vector2(-rollingSpeed, 0);
            yield return null;
        }
        yield return new WaitForSeconds(refreshDelayTime);
        rollingText.rectTransform.anchoredPosition = Vector2.zero;
        StartCoroutine(crRolling());
    }
}
