using UnityEngine;
using UnityEngine.UI;
// 巧克力糕点
public class GamePuzzleNodeChocolate : GamePuzzleNode
{

}
