/*
 * Closes the map reward popup. Close flies the reward icons out, triggers the close animation and
 * fades the full-screen cover. After a delay it clears haveLife and raises MapRewardCollectEvent.
 * CheckAnimationFinished waits frame by frame on the gift animation's playing flag before it
 * enables the cover's button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;
using UnityEngine.UI;

public class UIGiftPackageView : UIMoveAnimationView
{
    #region Member

	public List<Image> giftImages;
	public List<Text> giftTexts;
	public List<Sprite> giftSprites;
	public GameObject animationGroup;
	public GameObject fading;

	private UIGiftAnimation giftAnimation;
	private Image fakeImage;

	private GameDataMapReward reward;

	[SerializeField]
	private string SFXFireName;

	[SerializeField]
	private float SFXFileDelay;

	private const float PreAnimDuration = 1f;
	private const float PostAnimDuration = 1f;

	private const float AnimationJump = -500f;

	private bool haveLife;
    #endregion

    #region Behaviour
    void Start()
	{
		
	}

	// Update is called once per frame
	void Update () {
		
	}
	#endregion

	public void ShowMapReward(GameDataMapReward mapReward, GameLevel level)
	{
	}

	private IEnumerator CheckAnimationFinished()
	{
        while (giftAnimation.IsAnimationPlaying())
        {
            yield return null;
        }

        fading.GetComponent<Button>().enabled = true;
    }

    public override void Close()
	{
        #region Animation
        // 設定音效
        bool haveReward = false;
        int longestIndex = 0;

        // With two reward entries the slots shift by one, so the entries use slots 1 and 2 instead
        // of 0 and 1. Any other count starts at slot 0.
        if (reward.mapReward.Content.Count == 2)
        {
        	longestIndex = 1;
        }

        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.earnDiamondSoundName);

        // 設定內容
        for (int i = 0; i < reward.mapReward.Content.Count; ++i)
        {
        	int type = reward.mapReward.Content[i];
        	// Only types 0 and 1 fly out. Each one moves its text under its icon so both travel
        	// together, and it counts as a reward.
        	if (type == 0 || type == 1)
        	{
        		haveReward = true;
        		giftTexts[i + longestIndex].transform.SetParent(giftImages[i + longestIndex].transform);
        		CitrusEventManager.instance.Raise(new PlayMapGiftGainingEvent(giftImages[i + longestIndex].gameObject, type, 1, reward.mapReward.Count[i], AnimationJump, Ease.OutQuad, false));
        	}
        }

        // 動畫結束
        UnityTimer.Start(this, 0.1f, delegate ()
        {
        	giftAnimation.GetComponent<Animator>().SetTrigger("bClose");
        });
        // 全螢幕透明度動畫
        fading.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(() => fading.SetActive(false));

        // The collect event fires after 1 s when something flew out and after 0.5 s otherwise.
        // HaveLife reports true until then.
        if (haveReward)
        {
        	UnityTimer.Start(this, 1, delegate ()
        	{
        		haveLife = false;
        		CitrusEventManager.instance.Raise(new MapRewardCollectEvent());
        	});
        }
        else
        {
        	UnityTimer.Start(this, 0.5f, delegate ()
        	{
        		haveLife = false;
        		CitrusEventManager.instance.Raise(new MapRewardCollectEvent());
        	});
        }
        #endregion
    }

	public bool HaveLife()
	{
		return haveLife;
	}
}
