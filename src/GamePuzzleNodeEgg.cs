using UnityEngine;
using UnityEngine.UI;
// 蛋
public class GamePuzzleNodeEgg : GamePuzzleNode
{
	
}
