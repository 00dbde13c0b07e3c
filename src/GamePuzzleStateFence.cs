/*
 * Fence view that shows its first child while Life is above 1 and its second child at 1 or below.
 * When it dies, it flies to the Ice target if that target has a position; otherwise it is
 * destroyed in place.
 */
using UnityEngine;

public class GamePuzzleStateFence : GamePuzzleState
{
	// Use this for initialization
	public void Awake()
	{
	}

	protected override void Update()
	{
		if (null == State)
			return;

		transform.GetChild(0).gameObject.SetActive(State.Life > 1);
		transform.GetChild(1).gameObject.SetActive(State.Life <= 1);
		base.Update();
	}

	protected override void OnDead()
    {
	    Vector3 start;
	    if (GameMain.Instance.GetTargetPosition(GameMain.TargetType.Ice, out start))
        {
            Transform flyer = transform;
            // State is cleared before the flight, so Update returns early and cannot trigger
            // OnDead again while the object is still flying.
            State = null;
            GameMain.Instance.PreTargetDropOut(GameMain.TargetType.Ice);
            GameMain.Instance.FlyToTarget(start, flyer, () =>
            {
                GameMain.Instance.OnTargetPopped(GameMain.TargetType.Ice);
                Destroy(gameObject);
            });
        }
        else
        {
            base.OnDead();
        }
	}
}
