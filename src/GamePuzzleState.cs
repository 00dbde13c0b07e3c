/*
 * Keeps a scene object in step with a PuzzleState. Each frame it checks whether the state is dead,
 * and if so it clears the reference and destroys the GameObject. Pop plays an optional pooled
 * effect and sound just above the node. Subclasses override Update, OnDead, Pop and UpdateImage.
 */
using UnityEngine;

public class GamePuzzleState : MonoBehaviour
{
	public PuzzleState State = null;

	[SerializeField] private string PoppingEffName;
	[SerializeField] protected string SFXPopName;

	// Use this for initialization
	void Start () 
	{
	    
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
	    if (State != null && State.IsDead())
	        OnDead();
	}

    protected virtual void OnDead()
    {
        // Clearing State stops the dead check in Update from calling OnDead again on this
        // component.
        State = null;
        Destroy(gameObject);
    }

	public virtual void Pop()
	{
		if (!string.IsNullOrEmpty(PoppingEffName))
		{
			var blockSize = GameMain.Instance.GetBlockSize(0);
			// Position is half a block height above the node's local position, turned into world
			// space through the parent; the sound only plays when an effect name is set.
			var pos = transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * blockSize.y));
			GameUtility.PlayPooledAuto(PoppingEffName, GameMain.Instance.GetPopEffLayer(PoppingEffName), pos, Vector3.one, Quaternion.identity, null, 1.0f);
			PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(SFXPopName);
		}
	}

	public virtual void UpdateImage()
	{
		
	}
}
