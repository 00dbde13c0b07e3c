/*
 * Star rating display that turns the first N images in starsList light and the rest dark. It can
 * restart each image's DOTween animation as a pop, and it can light the stars one at a time
 * through timers spaced 0.45 seconds apart. OnDestroy clears every image's sprite.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleStars : MonoBehaviourEx
{
    public Sprite lightStar;
    public Sprite darkStar;
    public List<Image> starsList = new List<Image>();

    protected int nowStarsNum;
    private int oneByOneNum;

    // Use this for initialization
    void Start ()
    {

    }

    public virtual void ShowStars(int starNumber, bool needPopAnimation = false, bool needOneByOne = false)
    {
        // Repeating the current number does nothing. Because nowStarsNum starts at 0, a first call
        // with 0 returns without darkening any star.
        if (starNumber == nowStarsNum)
        {
            return;
        }
        nowStarsNum = starNumber;

        int totalStarNum = starsList.Count;
        // Counts above the number of images are limited to that number.
        if (nowStarsNum > totalStarNum)
        {
            nowStarsNum = totalStarNum;
        }
        //没得到的星星先换成暗星
        for (int i = (totalStarNum-nowStarsNum); i > 0; i--)
        {
            // For example, with 3 images and 1 star, i runs 2 then 1, which darkens indices 1 and
            // 2.
            this.ReplaceStar(totalStarNum - i, this.darkStar, needPopAnimation);
        }
        //点亮已点的星星
        for (int i = 0; i < nowStarsNum; i++)
        {
            if (needOneByOne)
            {
                oneByOneNum = nowStarsNum;
                // Each star's timer waits 0.45 seconds times its index; lighting one by one always
                // plays the pop animation.
                PelviRio.Singleton<PelviRio.UnityTimer>.Instance.StartTimer(this, 0.45f * i, OneByOneShowLightStar);
            }
            else
            {
                this.ReplaceStar(i, lightStar, needPopAnimation);
            }
        }
    }

    private void ReplaceStar(int index, Sprite sprite, bool needPopAnimation = false)
    {
        starsList[index].sprite = sprite;
        if(needPopAnimation)
        {
            DG.Tweening.DOTweenAnimation anim = starsList[index].GetComponent<DG.Tweening.DOTweenAnimation>();
            if (anim)
            {
                anim.DORestart(false);
            }
        }
    }

    /// <summary>
    /// Lights index nowStarsNum - oneByOneNum and then counts down. For example, with oneByOneNum
    /// starting at 3 of 3 stars, successive calls light 0, 1 and 2.
    /// </summary>
    private void OneByOneShowLightStar()
    {
        this.ReplaceStar(nowStarsNum - oneByOneNum, this.lightStar, true);
        oneByOneNum--;
    }

    void OnDestroy()
    {
        // Clears every image's sprite reference when the component is destroyed.
        for (int i = 0; i < starsList.Count; i++)
        {
            starsList[i].sprite = null;
        }
    }
}
