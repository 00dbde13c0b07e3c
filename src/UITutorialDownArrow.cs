/*
 * Bouncing arrow that moves between its start height and fMax units below it. A tutorial-text-end
 * event makes it visible and starts the bounce, and a tutorial-show event makes it transparent.
 * After it is turned off, it finishes its current trip back to the start height and then stops.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;

public class UITutorialDownArrow : MonoBehaviour {

	bool bOn;
	float fRate = 1.5f;
	float fMax = 25;

	Image image;
	bool bDecreasing;
	float initialOffset;
	RectTransform rect;
	float offsetValue;

	void Awake() {
		image = GetComponent<Image>();
		image.color = new Color(255, 255, 255, 0);
		rect = GetComponent<RectTransform>();
		initialOffset = rect.anchoredPosition.y;
	}

	void Update() {
		// Keeps animating while off until the offset returns to zero, so a stopped arrow rests at
		// its original height.
		if(offsetValue <= 0 && !bOn)
			return;

		if(bDecreasing)
			offsetValue -= fRate;
		else
			offsetValue += fRate;

		// At 1.5 per frame, going from 0 to 25 takes about 17 frames, and coming back takes about
		// 17 more.
		if(bDecreasing && offsetValue <= 0) {
			offsetValue = 0;
			bDecreasing = false;
		}

		if(!bDecreasing && offsetValue >= fMax) {
			offsetValue = fMax;
			bDecreasing = true;
		}

		// The offset is subtracted, so larger values move the arrow down from initialOffset.
		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, initialOffset - offsetValue);

	}

	private void OnEnable() {
		CitrusEventManager.instance.AddListener<TutorialShowEvent>(OnTutorialShowEvent);
		CitrusEventManager.instance.AddListener<TutorialTextEndEvent>(OnTutorialTextEndEvent);
    }

    private void OnDisable() {
		CitrusEventManager.instance.RemoveListener<TutorialShowEvent>(OnTutorialShowEvent);
		CitrusEventManager.instance.RemoveListener<TutorialTextEndEvent>(OnTutorialTextEndEvent);
    }

    private void OnTutorialShowEvent(TutorialShowEvent e) {
		bOn = false;
        image.color = new Color(255, 255, 255, 0);
    }

    private void OnTutorialTextEndEvent(TutorialTextEndEvent e) {
		bOn = true;
        image.color = new Color(255, 255, 255, 255);
    }
}
