using UnityEngine;
using UnityEngine.UI;

// 彩虹切换蛋糕
public class GamePuzzleNodeColorCake : GamePuzzleNode
{
	
}
