/*
 * FinishMovement raises PanFinishMovementEvent so listeners learn that a pan movement has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class PanFinishMovementEvent : CitrusGameEvent
{

}

public class UIPanMovementEvent : MonoBehaviour
{
    void Awake()
    {
	
	}
	
	void Update ()
	{
	
	}

	public void FinishMovement()
	{
		CitrusEventManager.instance.Raise(new PanFinishMovementEvent());
	}
}
