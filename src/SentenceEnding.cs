/*
 * Fades this object's Text in and out repeatedly while tutorial text is being typed. Awake makes
 * the text fully transparent black. The start and end tutorial text events set and clear bOn.
 * Update moves alpha by fRate each frame and turns around at 0 and at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SentenceEnding : MonoBehaviour
{
    /// <summary>
    /// Starts true, so the first active frame clamps at 0 and flips to rising.
    /// </summary>
    private bool bDecreasing = true;
    /// <summary>
    /// Applied per frame, not per second, so a full sweep from 0 to 1 takes 20 frames.
    /// </summary>
    private float fRate = 0.05f;
    private bool bOn = false;
    private Text text;
    // Use this for initialization
    void Awake()
    {
        text = GetComponent<Text>();
        text.color = new Color(0, 0, 0, 0);
    }
    void OnEnable()
    {
        // Subscribe to tutorial text events.
        PelviRio.CitrusEventManager.instance.AddListener<TutorialTextStartEvent >(this.OnTutorialTextStartEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<TutorialTextEndEvent >(this.OnTutorialTextEndEvent, false);
    }
    // Unsubscribe to events.
    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<TutorialTextStartEvent>(this.OnTutorialTextStartEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<TutorialTextEndEvent>(this.OnTutorialTextEndEvent);
    }

    // Update is called once per frame
    void Update()
    {
        float fAlpha = text.color.a;
        // If bOn is cleared partway through a fade, the cycle keeps running until alpha next
        // reaches 0, and then it stays idle.
        if (fAlpha <= 0f && !bOn)
            return;
        if(bDecreasing)
        {
            fAlpha -= fRate;
        }
        else
        {
            fAlpha += fRate;
        }
        if(bDecreasing && fAlpha <= 0f)
        {
            fAlpha = 0;
            bDecreasing = false;
        }
        if (!bDecreasing && fAlpha >= 1f)
        {
            fAlpha = 1;
            bDecreasing = true;
        }
        text.color = new Color(0, 0, 0, fAlpha);
    }
    private void OnTutorialTextStartEvent(TutorialTextStartEvent e)
    {
        bOn = true;
    }
    private void OnTutorialTextEndEvent(TutorialTextEndEvent e)
    {
        bOn = false;
    }
}
