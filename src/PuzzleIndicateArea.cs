using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Indicator for the Area3 item type.
/// </summary>
public class PuzzleIndicateArea : PuzzleIndicate
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override PuzzleNodeInstance.ItemType ItemType()
	{
		return PuzzleNodeInstance.ItemType.Area3;
	}

}
