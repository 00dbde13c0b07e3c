/*
 * Node type that receives UI drag events through the IDragHandler interface.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
// 拖拽方块
public class GamePuzzleNodeDrag : GamePuzzleNode, IDragHandler
{
	public GamePuzzleNodeDrag()
	{

	}

	
        public void OnDrag(PointerEventData eventData)
        {
	}
}
