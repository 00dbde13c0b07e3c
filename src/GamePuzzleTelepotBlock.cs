/*
 * Shows the entry or exit marker of a teleport block at setup, and plays the arriving or leaving
 * particle effect on request.
 */
using UnityEngine;

public class GamePuzzleTelepotBlock : MonoBehaviourEx
{
	[SerializeField] private GameObject FXIn;
	[SerializeField] private GameObject FXOut;
	[SerializeField] private ParticleSystem FXComing;
	[SerializeField] private ParticleSystem FXOuting;

	public void Setup(PuzzleBlockInstance BlockInstance)
	{
		// Any teleport state other than Out turns on the in marker.
		if (BlockInstance.SceneBlock.TelepotState == GamePuzzleBlock.Telepot.Out)
		{
			FXOut.SetActive(true);
		}
		else
		{
			FXIn.SetActive(true);
		}
	}

	public void PlayTelepotingFX(bool inout)
	{
		// true plays the coming effect and false plays the outing effect.
		if (inout)
			FXComing.Play();
		else
			FXOuting.Play();
	}
}
