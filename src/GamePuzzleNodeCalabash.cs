/*
 * Each frame, writes the node's current hit points as text on this transform.
 */
using UnityEngine;
using UnityEngine.UI;

//葫芦娃
public class GamePuzzleNodeCalabash : GamePuzzleHPNode
{
	public GamePuzzleNodeCalabash()
	{

	}

	protected override void Update()
	{
		base.Update();
		if (NodeInstance != null)
		{
			UIUtility.SetText(transform, NodeInstance.HitPoint.ToString());
		}
	}
}
