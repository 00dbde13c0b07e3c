/*
 * Goal counter in the puzzle UI. SetUp picks the goal icon for Type and scales it to a fixed
 * width. Each frame, Update reads the level's counter for TargetId and, when it changes, fires the
 * Dither animation and restarts the hit effect. It also draws the counter with the digit setter.
 * When the counter first drops to zero or below, the digits are hidden, the counter node's image
 * fills up, and a sound plays.
 */
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PuzzleCounter : MonoBehaviourEx
{
    public enum PuzzleCounterType
    {
        Round,
        Square,
        Rocket,
        Bubble,
        None
    }

    [SerializeField] private Transform CounterTextNode;
    [SerializeField] private string TargetSFXName;
    [SerializeField] private ParticleSystem HitTargetFX;
    [SerializeField] private Image TargetImage;
    public List<Sprite> targetSprites;
    public ImageFontSetter fontSetter;

    /// <summary>
    /// Every goal icon is scaled to this width in UI units.
    /// </summary>
    private const float width = 116f;
    
    [HideInInspector]
    public GameMain.TargetType Type = GameMain.TargetType.None;
    [HideInInspector]
    public int CollectionId;
    [HideInInspector]
    public int TargetId;
    
    /// <summary>
    /// -1 means no counter has been read yet, so the first read never counts as a hit.
    /// </summary>
    protected int mLastCounter = -1;
    private bool mTargetAnimPlayedThisTurn;

    // Use this for initialization
    void Start() 
    {
    }

    public void SetUp()
    {
        Sprite sprite = targetSprites[this.ChangeTypeToIndex(this.Type)];
        this.TargetImage.sprite = sprite;
        // Height keeps the sprite's aspect ratio. For example, a 200 by 100 sprite becomes 116
        // wide and 58 high.
        this.TargetImage.rectTransform.sizeDelta = new Vector2(PuzzleCounter.width, sprite.rect.height / sprite.rect.width * PuzzleCounter.width);
    }

    /// <summary>
    /// Maps each goal type to an index in targetSprites; None and any type not listed give 0. When
    /// GameUtility.IsImageTestA is true, Red, Purple, Green and AutoUniversal use 25, 26, 27 and 24
    /// instead. Since Honey uses index 32, the list needs at least 33 sprites.
    /// </summary>
    private int ChangeTypeToIndex(GameMain.TargetType type)
    {
        bool flag = GameUtility.IsImageTestA();
        if (type == GameMain.TargetType.None)
        {
            return 0;
        }
        if (type == GameMain.TargetType.Red)
        {
            return (!flag) ? 1 : 25;
        }
        if (type == GameMain.TargetType.Yellow)
        {
            return 2;
        }
        if (type == GameMain.TargetType.Orange)
        {
            return 3;
        }
        if (type == GameMain.TargetType.Purple)
        {
            return (!flag) ? 4 : 26;
        }
        if (type == GameMain.TargetType.Green)
        {
            return (!flag) ? 5 : 27;
        }
        if (type == GameMain.TargetType.AutoUniversal)
        {
            return (!flag) ? 6 : 24;
        }
        if (type == GameMain.TargetType.Spice)
        {
            return 7;
        }
        if (type == GameMain.TargetType.Spice2)
        {
            return 8;
        }
        if (type == GameMain.TargetType.Spice3)
        {
            return 9;
        }
        if (type == GameMain.TargetType.Spice4)
        {
            return 10;
        }
        if (type == GameMain.TargetType.Egg)
        {
            return 11;
        }
        if (type == GameMain.TargetType.ColorBalloon)
        {
            return 12;
        }
        if (type == GameMain.TargetType.Cake)
        {
            return 13;
        }
        if (type == GameMain.TargetType.Dirty)
        {
            return 14;
        }
        if (type == GameMain.TargetType.Chocolate)
        {
            return 15;
        }
        if (type == GameMain.TargetType.MagicBall)
        {
            return 16;
        }
        if (type == GameMain.TargetType.Jam)
        {
            return 17;
        }
        if (type == GameMain.TargetType.ItemHV)
        {
            return 18;
        }
        if (type == GameMain.TargetType.ItemArea)
        {
            return 19;
        }
        if (type == GameMain.TargetType.LockedPig)
        {
            return 20;
        }
        if (type == GameMain.TargetType.TargetRocket)
        {
            return 21;
        }
        if (type == GameMain.TargetType.DropCake)
        {
            return 22;
        }
        if (type == GameMain.TargetType.Sun)
        {
            return 23;
        }
        if (type == GameMain.TargetType.Plant)
        {
            return 28;
        }
        if (type == GameMain.TargetType.Owl)
        {
            return 29;
        }
        if (type == GameMain.TargetType.Amber)
        {
            return 30;
        }
        if (type == GameMain.TargetType.Balloon)
        {
            return 31;
        }
        if (type == GameMain.TargetType.Honey)
        {
            return 32;
        }
        return 0;
    }

    void Update()
    {
        if (GameMain.Instance.Level != null) 
        {
			int counter = GameMain.Instance.Level.GetTargetCounter(TargetId);
			// A hit is reported only after the first read and only for non-negative values; any
			// change counts, whether the value goes up or down.
			if (counter != mLastCounter && mLastCounter != -1 && counter >= 0)
			{
				this.GetComponent<Animator>().SetTrigger("Dither");
				mTargetAnimPlayedThisTurn = true;
                HitTargetFX.Stop();
                HitTargetFX.Play();
			}
 
			// The stored value is updated even when negative, so a later change from it is
			// compared against that value.
			mLastCounter = counter;
            
            if (fontSetter != null)
			{
				// SetNumber shows negative counters as 0.
				fontSetter.SetNumber(counter);
                // The activeSelf check makes the completion step run once, because the digits stay
                // hidden on later frames.
                if (counter <= 0 && fontSetter.gameObject.activeSelf)
                {
	                fontSetter.gameObject.SetActive(false);
                    // DOFillAmount tweens the counter node's Image fill to full over 0.5 seconds.
                    CounterTextNode.GetComponent<Image>().DOFillAmount(1.0f, 0.5f);
					PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(TargetSFXName);
                }
			}
        }
    }

    public void DisableText()
    {
        // Hides the whole counter text node, including the digits and the fill image.
        CounterTextNode.gameObject.SetActive(false);
    }
}
