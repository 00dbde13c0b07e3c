/*
 * Sets an Image to one of two sprites for an A/B test, choosing again each time the object is
 * enabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TestABImageSwitcher : MonoBehaviour
{
    public Sprite TestASprite;
    public Sprite TestBSprite;
    public Image UpdateImage;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // True selects TestASprite, false selects TestBSprite.
        bool test = GameUtility.IsImageTestA();
        if(test)
        {
            UpdateImage.sprite = TestASprite;
        }
        else
        {
            UpdateImage.sprite = TestBSprite;
        }
    }
}
