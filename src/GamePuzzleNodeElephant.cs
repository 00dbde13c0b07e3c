/*
 * Mole variant whose MoleEnd and MoleOut do nothing. Finishing an act unlocks the node and sets it
 * idle, with a steal count of 1, an act counter of 1 and kind 2.
 */
using UnityEngine;
using UnityEngine.UI;

// 大象
public class GamePuzzleNodeElephant : GamePuzzleNodeMole
{
	public GamePuzzleNodeElephant()
	{
		
	}

	public override void MoleEnd()
	{
	}

	public override void MoleOut()
	{
	}

	public override void MoleActEnd()
	{
		NodeInstance.UnLock();
		NodeInstance.DoIdle();
	}

	public override int GetStealCount()
	{
		return 1;
	}

	public override void ResetActCounter()
	{
		MoleActCounter = 1;
	}

	public override int GetKind()
	{
		return 2;
	}
}
