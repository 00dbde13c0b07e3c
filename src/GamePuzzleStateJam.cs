/*
 * Jam view whose death flies it to the Jam target when that target has a position, telling
 * GameMain before the flight and after it lands; otherwise it is destroyed like the base state.
 */
using UnityEngine;

public class GamePuzzleStateJam : GamePuzzleState
{
	public void Awake()
	{
	}

	protected override void OnDead()
	{
		Vector3 start;
		if (GameMain.Instance.GetTargetPosition(GameMain.TargetType.Jam, out start))
        {
            Transform flyer = transform;
            // Clearing State stops the base Update from calling OnDead again during the flight.
            State = null;
            GameMain.Instance.PreTargetDropOut(GameMain.TargetType.Jam);
            GameMain.Instance.FlyToTarget(start, flyer, () =>
            {
                GameMain.Instance.OnTargetPopped(GameMain.TargetType.Jam);
                Destroy(gameObject);
            });
        }
        else
        {
            base.OnDead();
        }
	}
}
