using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Indicator for the All item type.
/// </summary>
public class PuzzleIndicateAll : PuzzleIndicate 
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
		return PuzzleNodeInstance.ItemType.All;
	}
}
