using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for item indicators; each subclass reports which item type it marks.
/// </summary>
public abstract class PuzzleIndicate : MonoBehaviourEx
{
	public abstract PuzzleNodeInstance.ItemType ItemType();

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
