/*
 * Drives the ally skill-charge widget in the puzzle HUD. Each frame, Update reads the ally from
 * the puzzle scene and shows its remaining charge. It also plays or stops the full-charge
 * particles and grows the fill image toward the charge rate, snapped down to ninths. InitWithId
 * picks which element icons show from the ally's EnergyFrom bit mask. While enabled, the widget
 * listens for two events: one triggers the Hide animation, and the other flies an energy trail
 * from a world point to NodeEnergyTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAllyCD : MonoBehaviour {
	// UI
	[SerializeField] private Image CharingImg;
	[SerializeField] private Button SkillButton;

	public Text CDValue;
	[SerializeField]
	private ParticleSystem FullEff, FullEffChar;
	[SerializeField]
	private List<Sprite> ElementsSprites;
	[SerializeField]
	private Image ElementImage;
	[SerializeField]
	private Image ElementImage1;
	[SerializeField]
	private Image ElementImage2;
	
	[SerializeField]
	private Transform NodeEnergyTarget;
	[SerializeField]
	private AnimationCurve EnergyGainCurve;

	private Animator mAnimator;
	protected int mMonsterId;

	/// <summary>
	/// Starts at -1 as a marker for no recorded value; the update check at the end of Update skips
	/// while it still holds -1.
	/// </summary>
	private float mLastFillAmount = -1f;
	private float mGrowingAmount = 0f;
	/// <summary>
	/// The fill grows by this much per second, so an empty bar takes two seconds to fill
	/// completely.
	/// </summary>
	private float mGrowingSpeed = 0.5f;

	public class CharaUIEvent : PelviRio.CitrusGameEvent
	{
		
	}

	#region unity

	void Awake()
	{
		mAnimator = GetComponent<Animator>();

		SkillButton.onClick.AddListener(() =>{
			GameMain.Instance.TouchPet();
		});
	}

	private void OnEnable()
	{
		PelviRio.CitrusEventManager.instance.AddListener<UIAllyCD.CharaUIEvent>(Hide);
		PelviRio.CitrusEventManager.instance.AddListener<PuzzleMonsterAlly.GainEnergyEvent>(OnGainEnergy);
	}

	private void OnDisable()
	{
		PelviRio.CitrusEventManager.instance.RemoveListener<UIAllyCD.CharaUIEvent>(Hide);
		PelviRio.CitrusEventManager.instance.RemoveListener<PuzzleMonsterAlly.GainEnergyEvent>(OnGainEnergy);
	}

	void OnGainEnergy(PuzzleMonsterAlly.GainEnergyEvent e) {
		string fxPath = null;

		fxPath = "FX_NodeEnergyTrail_Red";
	
		if(string.IsNullOrEmpty(fxPath))
			return;

		// Matching the start point's z to the target's z means the jump moves only in x and y.
		e.StartWorldPoisition.z = NodeEnergyTarget.position.z;
		GameObject fx = GameUtility.PlayPooledAuto(fxPath, transform, e.StartWorldPoisition, Vector3.one, Quaternion.identity, null, 0f);
		// Jumps over 0.8 seconds along EnergyGainCurve. When done, it unloads the trail, plays a
		// burst at the target and runs the event's callback if one is set, so the sender learns
		// when the animation ends.
		fx.transform.DOJump(NodeEnergyTarget.position, 3f, 0, 0.8f).OnComplete(()=>{
			GameMain.UnloadObject(fx);
			GameUtility.PlayPooledAuto("FX_NodeEnergyTrailTarget", transform, NodeEnergyTarget.position, Vector3.one, Quaternion.identity, null, 1f);
			if(e.AnimDoneCb != null)
				e.AnimDoneCb();
		}).SetEase(EnergyGainCurve);
	}
	#endregion

	public void InitWithId(int id) {
		// Id 0 means no ally: the charge text and icons are hidden, and the method returns before
		// LoadAlly.
		if (id == 0) {
			CDValue.gameObject.SetActive(false);
			ElementImage.gameObject.SetActive(false);
			ElementImage1.gameObject.SetActive(false);
			return;
		}

		CDValue.gameObject.SetActive(true);
		GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(id);
		int energyFrom = ally.EnergyFrom;		
		int index = 0;
		List<int> elements = new List<int>();
		// Walks the mask from the lowest bit, and each set bit adds its position. For example,
		// EnergyFrom 5 (binary 101) gives elements [0, 2].
		while (energyFrom > 0)
		{
			if ((energyFrom & (1)) == 1)
			{
				elements.Add(index);
			}
			index++;
			energyFrom >>= 1;
		}
		// One element shows the single icon. Two or more switch to ElementImage1, paired with
		// ElementImage2 for the second element. A third or later bit gets no icon.
		ElementImage.gameObject.SetActive(elements.Count == 1);
		ElementImage1.gameObject.SetActive(elements.Count >= 2);
		if (elements.Count >= 1)
		{
			ElementImage.sprite = ElementsSprites[elements[0]];
			ElementImage1.sprite = ElementsSprites[elements[0]];
			ElementImage.SetNativeSize();
			ElementImage1.SetNativeSize();
		}
		if (elements.Count >= 2)
		{
			ElementImage2.sprite = ElementsSprites[elements[1]];
			ElementImage2.SetNativeSize();
		}
	}

	public void Hide(CharaUIEvent e)
	{
		mAnimator.SetTrigger("Hide");
	}

	// Update is called once per frame
	private void Update () {
		PuzzleSceneInstance scene = GameMain.Instance.GetScene((int)GameMain.SceneInstanceID.Puzzle);
		
		if (scene != null) {
			PuzzleMonster ally = GameMain.Instance.GetScene((int)GameMain.SceneInstanceID.Puzzle).GetAlly();
			if (ally != null)
			{

				// Stopping first and starting second makes the particles follow the can-cast and
				// game-running state without restarting while already playing.
				if (FullEff.isPlaying)
				{
					if (!ally.CanCastSkill() || !GameMain.Instance.IsGameRunning())
					{
						FullEff.Stop();
						FullEffChar.Stop();
					}
				}

				if (!FullEff.isPlaying && ally.CanCastSkill() && GameMain.Instance.IsGameRunning())
				{
					FullEff.Play();
					FullEffChar.Play();
				}
				
				float value = ally.GetSkillChargeRate();
				CDValue.text = ally.GetSkillChargeLeft().ToString();

				{
					// Snaps the rate down to ninths. A rate of 0.5 gives floor(4.5) = 4, so the
					// value becomes 4/9, about 0.444.
					float newValue = Mathf.Floor(value / 0.11111111f) * 0.11111111f;

					value = newValue;

					// fill animation
					mGrowingAmount += mGrowingSpeed * Time.deltaTime;
					// Clamping makes the bar grow smoothly but drop at once: when the rate falls,
					// the fill jumps straight down in one frame.
					if (mGrowingAmount > value)
						mGrowingAmount = value;

					CharingImg.fillAmount = mGrowingAmount;

					if(value != mLastFillAmount && mLastFillAmount != -1f && GameMain.Instance.IsGameRunning())
					{
						mLastFillAmount = value;
					}
				}
			}
		}
	}
}
