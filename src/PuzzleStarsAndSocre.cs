/*
 * In-game score bar. A GrowingNumber animates the score, the bar fills across three star
 * thresholds, a particle follows the fill edge, and star icons light when thresholds are crossed.
 * Awake registers this object with GameMain and creates the particle next to the bar. Each frame,
 * UpdateScore feeds the level score to the counter and writes its digits, then ShowScoreAndStars
 * reads the thresholds, lights stars and sets the fill. In the special event level, thresholds
 * come from event rewards and the player's total sunflowers are added to the score in every check.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
public class PuzzleStarsAndSocre : PuzzleStars
{
    public Image scroeBar;
    public Text[] scoreTexts;
	[SerializeField]
	private BezierCurve ParticleCurve;
    [SerializeField]
    private GameObject GrowingParticlePrefeb;
	[SerializeField]
	private string GetScoreStarSFXName;
	public GameObject ProgressBarHead;
    private GameObject mParticle;
    private const float Start = 0.0f;
    /// <summary>
    /// Fill fractions where the three stars sit; the fill is linear within each segment between
    /// them.
    /// </summary>
    private const float Star1 = 0.48f;
    private const float Star2 = 0.75f;
    private const float Star3 = 0.98f;
    private const float End = 1.0f;
    private const float TotalLength = 862.2f;
    private int LevelStar1;
    private int LevelStar2;
    private int LevelStar3;
    protected GrowingNumber mGrowingScore;
    protected int LastScore;
    void Awake()
    {
        GameMain.Instance.puzzleStars = this;
        mGrowingScore = this.GetComponent<GrowingNumber>();
        mParticle = Instantiate(GrowingParticlePrefeb) as GameObject;
        mParticle.transform.SetParent(scroeBar.transform.parent);
    }
    // Update is called once per frame
    void Update()
    {
        UpdateScore();
        ShowScoreAndStars();
    }
    public void ShowScoreAndStars()
    {
        if (GameMain.Instance.Level == null)
        {
            return;
        }
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            //获取Event关卡的所有对应奖励关卡

            int StartIndex = GameEventManager.Instance.GetCurrentRewardLevel();
            // With 10 rewards and current reward 9, StartIndex becomes 7, so rewards 7, 8 and 9
            // supply the thresholds.
            StartIndex = Mathf.Min(StartIndex, GameEventManager.Instance.GetTotalRewardCount() - 3); //若是超过最后一个奖励，则是需要刚好是最后三个奖励星星数
            LevelStar1 = GameEventManager.Instance.GetEventData(StartIndex).Flower;
            LevelStar2 = GameEventManager.Instance.GetEventData(StartIndex + 1).Flower;
            LevelStar3 = GameEventManager.Instance.GetEventData(StartIndex + 2).Flower;

        }
        else
        {
            LevelStar1 = GameMain.Instance.Level.LData.MLevelData.star1;
            LevelStar2 = GameMain.Instance.Level.LData.MLevelData.star2;
            LevelStar3 = GameMain.Instance.Level.LData.MLevelData.star3;

        }

        ShowStars(LevelStar1, 0);
        ShowStars(LevelStar2, 1);
        ShowStars(LevelStar3, 2);
        float score = mGrowingScore.GetCurrent();
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            score += UserStatusManager.Instance.GetTotalSunflower();
        }
        float fillAmount = 0.0f;

        // With thresholds 1000, 2000 and 3000 and a score of 1500, the second branch gives 0.5,
        // then 0.48 + 0.5 * 0.27 = 0.615. Any score at or above the third threshold fills to 1.0.
        if (score < LevelStar1)
        {
            fillAmount = score / LevelStar1;
            fillAmount *= Star1;
        }
        else if (score < LevelStar2)
        {
            fillAmount = (score - LevelStar1) / (LevelStar2 - LevelStar1);
            fillAmount = Star1 + fillAmount * (Star2 - Star1);
        }
        else if (score < LevelStar3)
        {
            fillAmount = (score - LevelStar2) / (LevelStar3 - LevelStar2);
            fillAmount = Star2 + fillAmount * (Star3 - Star2);
        }
        else
        {
            fillAmount = 1.0f;
        }
        scroeBar.fillAmount = fillAmount;

        Vector2 anchoredPosition = this.scroeBar.rectTransform.anchoredPosition;
        // The particle sits 312 * fillAmount to the right of the bar's anchored x, and the bar
        // head copies its world position.
        mParticle.transform.localPosition = new Vector3(anchoredPosition.x + 312 * fillAmount, anchoredPosition.y, 0f);  //预留粒子移动位置
        ProgressBarHead.transform.position = mParticle.transform.position;
        bool isGrowing = mGrowingScore.IsGrowing();
        ParticleSystem particle = mParticle.GetComponentInChildren<ParticleSystem>();
        // The particle plays while the counter is still growing and stops once it has settled.
        if (isGrowing && !particle.isPlaying)
        {
            particle.Play();

        }
        else if (!isGrowing && particle.isPlaying)
        {
            particle.Stop();
        }

    }

    public Vector3 GetParticlePosition()
    {
        return mParticle.transform.position;
    }
    public void ShowHitEffect()
    {

    }



    private void UpdateScore()
    {
        if (GameMain.Instance.Level == null)
        {
            // With no level loaded, the counter heads toward 0.
            mGrowingScore.AddTo(0);
        }
        else
        {
            mGrowingScore.AddTo(GameMain.Instance.Level.GameScore);
        }
        int sunFlower = 0;
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            sunFlower = UserStatusManager.Instance.GetTotalSunflower();
        }
        int score = mGrowingScore.GetCurrent() + sunFlower;
        bool flag = false;
        // Digits for 10^5 down to 10^1 go to scoreTexts[5]..[1], hidden until the first nonzero
        // one; scoreTexts[0] always shows the units. 4207 shows "4", "2", "0" in slots 3 to 1 and
        // "7" in slot 0, so six texts are needed.
        for (int i = 5; i > 0; i--) //逆序
        {
            int factor = (int)Mathf.Pow(10, i);
            int one = score / factor;
            scoreTexts[i].text = one.ToString();
            score = score % factor;
            if (!flag && one > 0)
            {
                flag = true;
            }
            scoreTexts[i].enabled = flag;
        }
        scoreTexts[0].text = score.ToString();
    }



    public void ShowStars(int starScore, int starId)
    {
        int sunFlower = 0;
        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            sunFlower = UserStatusManager.Instance.GetTotalSunflower();
        }
        // Sound and star light fire only on the frame the counter crosses the threshold, previous
        // value below and current at or above.
        if (mGrowingScore.GetLast() + sunFlower < starScore && mGrowingScore.GetCurrent() + sunFlower >= starScore)
        { 
            GameSoundManager.Instance.PlaySFX(GetScoreStarSFXName);
            starsList[starId].transform.GetChild(0).gameObject.SetActive(true);
        }
        // In the event level the star is also kept lit whenever the current total reaches the
        // threshold, without sound.
        if (GameLevelManager.Instance.SpecialLevel == 1 && mGrowingScore.GetCurrent() + sunFlower >= starScore)
        {
            starsList[starId].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

}
