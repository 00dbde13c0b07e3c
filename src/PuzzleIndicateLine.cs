using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Indicator for the HV1 item type.
/// </summary>
public class PuzzleIndicateLine : PuzzleIndicate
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
		return PuzzleNodeInstance.ItemType.HV1;
	}
}
