/*
 * A puzzle node whose button, low-button and light images take their sprites from lists indexed by
 * the node's value. In testA mode the testA lists are used wherever they hold a non-null entry. A
 * pop at one hit point does not remove the node: it fires the "Fill" animation, plays a sound and
 * sends the node back to idle. Only a pop at zero hit points runs the base pop. Awake caches the
 * child Animator that Reset and DoPop rely on.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GamePuzzleMagicBall : GamePuzzleNode
{
    private Animator mAnimator;

    public Image buttonImage;
    public Image lowButtonImage;
    public Image lightImage;

    public List<Sprite> buttons = new List<Sprite>();
    public List<Sprite> lowButtons = new List<Sprite>();
    public List<Sprite> lights = new List<Sprite>();

    public List<Sprite> testAButtons = new List<Sprite>();
    public List<Sprite> testALowButtons = new List<Sprite>();
    public List<Sprite> testALights = new List<Sprite>();

    public override void Reset()
    {
        base.Reset();

        mAnimator.ResetTrigger("Fill");

        // The value is cast to an int and used to index all six lists, so each list needs an entry
        // at every index a node value can take. The testA lists are only indexed when testA is on.
        int val = (int)NodeInstance.Value;
        if (testA && testAButtons[val] != null)
        {
            buttonImage.sprite = testAButtons[val];
        }
        else
        {
            buttonImage.sprite = buttons[val];
        }
        if (testA && testALowButtons[val] != null)
        {
            lowButtonImage.sprite = testALowButtons[val];
        }
        else
        {
            lowButtonImage.sprite = lowButtons[val];
        }
        if (testA && testALights[val] != null)
        {
            lightImage.sprite = testALights[val];
        }
        else
        {
            lightImage.sprite = lights[val];
        }

        // base.Reset set this Image to white, so this runs after it and leaves the node's own
        // image transparent.
        GetComponent<Image>().color = Color.clear;
    }

    protected override void Awake()
    {
        base.Awake();
        mAnimator = GetComponentInChildren<Animator>();
    }

    public override void DoPop()
    {
        // A hit point other than 0 or 1 makes this pop do nothing.
        if (NodeInstance.HitPoint == 1)
        {
            mAnimator.SetTrigger("Fill");
            FSM.DoIdle();
            Singleton<GameSoundManager>.Instance.PlaySFX("RainbowLamp_Light");
        }
        else if (NodeInstance.HitPoint == 0)
        {
            base.DoPop();
        }
    }
}
