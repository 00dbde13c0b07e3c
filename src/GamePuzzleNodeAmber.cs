using UnityEngine;
using UnityEngine.UI;
// 淡黄色方块
public class GamePuzzleNodeAmber : GamePuzzleNode
{

}
