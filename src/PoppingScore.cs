/*
 * Counts a Text label up from zero to a final score over a set duration while playing a sound.
 * Callers set the target and duration and then start popping, and ResetText clears the progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

[RequireComponent(typeof(Text))]
public class PoppingScore : MonoBehaviour {
	private Text text;
	private int score;
	private bool isPopping;
	private int finalScore;
	private float passingTime;
	private float speed;

	public string poppingSoundName;

	void Awake()
	{
		text = GetComponent<Text>();
		ResetText();
	}

	void Update()
	{
		if(isPopping == false)
		{
			return;
		}

		passingTime += Time.deltaTime;
		// Score grows linearly, e.g. a final score of 100 over 2 seconds gives speed 50 and shows
		// 50 after one second.
		score = (int) (passingTime * speed);

		if(score > finalScore)
		{
			score = finalScore;
			isPopping = false;
		}

		text.text = score.ToString();
	}

	void OnDisable()
	{
		Singleton<GameSoundManager>.Instance.StopSFX(poppingSoundName);
	}

	IEnumerator PlaySound()
	{
		Singleton<GameSoundManager>.Instance.PlaySFX(poppingSoundName);

		while (isPopping)
		{
			yield return null;
		}

		// Keeps the sound going briefly after the count ends.
		yield return new WaitForSeconds(0.2f);

		Singleton<GameSoundManager>.Instance.StopSFX(poppingSoundName);
	}

	// 점수 애니메이션 초기화
	public void ResetText()
	{
		passingTime = 0f;
		score = 0;
		isPopping = false;
		text.text = score.ToString();
	}

	// 최종 점수, 애니메이션 지속 시간 셋
	public void SetFinalScoreAndDuration(int pendingScore, float duration)
	{
		finalScore = pendingScore;
		speed = pendingScore / duration;
	}

	public void StartPopping()
	{
		isPopping = true;
		StartCoroutine(PlaySound());
	}
}
