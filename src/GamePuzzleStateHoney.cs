/*
 * Honey overlay for a board node. It picks one of sixteen sprites from which of its four side
 * neighbours also hold honey, and shows up to four inner corner pieces based on the diagonals.
 * Every enabled honey view redraws itself when an UpdateHoneyEvent is raised. A dying honey resets
 * its own look, restores the images it hid, and raises that event so its neighbours re-tile. It
 * then flies to the Honey target when that target has a position, and otherwise is destroyed in
 * place.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Event with no payload; raising it makes every enabled honey view recompute its shape.
/// </summary>
public class UpdateHoneyEvent : PelviRio.CitrusGameEvent
{
}

public class GamePuzzleStateHoney : GamePuzzleState
{
	public Image HoneyImage;
	public List<Sprite> HoneySprites;
	public List<Image> Corners;

    // Use this for initialization
	public void Awake()
	{
		
	}

	void OnEnable()
	{
		// The listener exists only while the component is enabled, so disabled honey views are not
		// redrawn.
		PelviRio.CitrusEventManager.instance.AddListener<UpdateHoneyEvent>(OnUpdateHoneyEvent);
	}

	void OnDisable()
	{
		PelviRio.CitrusEventManager.instance.RemoveListener<UpdateHoneyEvent>(OnUpdateHoneyEvent);
	}

	void OnUpdateHoneyEvent(UpdateHoneyEvent e)
	{
		UpdateImage();
	}

	public override void UpdateImage()
	{
		base.UpdateImage();
		if (null == State)
			return;
		// Neighbours are read with y+1 named top and x-1 named left.
		Vec2<int> coord = State.Owner.StayingBlock.Coord;
		int x = coord.x;
		int y = coord.y;
		bool topSide = CheckHoneyExist(x, y + 1);
		bool downSide = CheckHoneyExist(x, y - 1);
		bool leftSide = CheckHoneyExist(x - 1, y);
		bool rightSide = CheckHoneyExist(x + 1, y);
		bool leftTopSide = CheckHoneyExist(x - 1, y + 1);
		bool leftDownSide = CheckHoneyExist(x - 1, y - 1);
		bool rightTopSide = CheckHoneyExist(x + 1, y + 1);
		bool rightDownSide = CheckHoneyExist(x + 1, y - 1);

		// Each of the 16 combinations of the side flags maps to one sprite. Index 0 means all four
		// sides have honey and index 1 means none. Indices 2 to 5 mean one side is missing (top,
		// down, left, right), and 6 to 9 mean only one side has honey. Indices 10 and 11 are the
		// straight pairs, 12 to 14 are three of the corner pairs, and 15 is the remaining
		// down-and-right case. For example, honey only at top and left gives 12.
		if (topSide && downSide && leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[0];
		else if (!topSide && !downSide && !leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[1];
		else if (!topSide && downSide && leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[2];
		else if (topSide && !downSide && leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[3];
		else if (topSide && downSide && !leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[4];
		else if (topSide && downSide && leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[5];
		else if (topSide && !downSide && !leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[6];
		else if (!topSide && downSide && !leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[7];
		else if (!topSide && !downSide && leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[8];
		else if (!topSide && !downSide && !leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[9];
		else if (!topSide && !downSide && leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[10];
		else if (topSide && downSide && !leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[11];
		else if (topSide && !downSide && leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[12];
		else if (topSide && !downSide && !leftSide && rightSide)
			HoneyImage.sprite = HoneySprites[13];
		else if (!topSide && downSide && leftSide && !rightSide)
			HoneyImage.sprite = HoneySprites[14];
		else
			HoneyImage.sprite = HoneySprites[15];
		
		// An inner corner shows where both adjacent sides have honey but the diagonal between them
		// does not. For example, top and left present with top-left absent turns on corner 0.
		Corners[0].gameObject.SetActive(topSide && leftSide && !leftTopSide);
		Corners[1].gameObject.SetActive(topSide && rightSide && !rightTopSide);
		Corners[2].gameObject.SetActive(downSide && leftSide && !leftDownSide);
		Corners[3].gameObject.SetActive(downSide && rightSide && !rightDownSide);
		// Hides the block HP node's other images so only the honey pieces stay visible.
		this.ToggleAllOtherImage(false);
	}

	private void ToggleAllOtherImage(bool bOn)
	{
		// Acts only when the block reports a dirty node; otherwise no image is touched.
		if (State.Owner.StayingBlock.SceneBlock.isDirtyNode())
			ToggleAllOtherImage(bOn, State.Owner.StayingBlock.SceneBlock.GetHPNode().gameObject);
	}

	private void ToggleAllOtherImage(bool bOn, GameObject go)
	{
		// GetComponentsInChildren includes go itself and, by default, skips inactive children.
		Image[] images = go.GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++)
		{
			// The honey sprite and corner images are skipped so they stay as set. Every other
			// image becomes white when bOn is true and clear (invisible) when it is false.
			if (images[i] == HoneyImage || Corners.Contains(images[i]))
				continue;
				
			if (bOn)
				images[i].color =  Color.white;
			else
				images[i].color = Color.clear;
		}
	}

	/// <summary>
	/// Coordinates outside 0 to 10 on either axis count as having no honey, so cells past that
	/// range tile like empty neighbours.
	/// </summary>
	bool CheckHoneyExist(int x, int y)
	{
		if (x < 0 || x > 10)
		{
			return false;
		}
		if (y < 0 || y > 10)
		{
			return false;
		}

		PuzzleBlock puzzleBlock = State.Owner.StayingBlock.SceneInstance.GetBlockFromCoord(
				new Vector2(x, y));
		
		// A neighbour counts only when a block exists there, a node is staying on it, and that
		// node reports honey.
		return (null != puzzleBlock
				&& null != puzzleBlock.StayingNode
				&& puzzleBlock.StayingNode.HaveHoney());
	}

	protected override void OnDead()
	{
		// The listener is removed first so that the event raised below does not redraw this view
		// over the reset that follows, since State is still set at that point.
		PelviRio.CitrusEventManager.instance.RemoveListener<UpdateHoneyEvent>(OnUpdateHoneyEvent);
		// Sprite 1 is the no-neighbour shape; together with hiding all corners, this resets the
		// look before the flight or destruction.
		HoneyImage.sprite = HoneySprites[1];
		Corners[0].gameObject.SetActive(false);
		Corners[1].gameObject.SetActive(false);
		Corners[2].gameObject.SetActive(false);
		Corners[3].gameObject.SetActive(false);
		
		// Brings back the block HP node's other images that UpdateImage had hidden.
		ToggleAllOtherImage(true);
		// The other honey views recompute their shapes around this dying cell.
		PelviRio.CitrusEventManager.instance.Raise<UpdateHoneyEvent>(new UpdateHoneyEvent());
		
		Vector3 start;
		if (GameMain.Instance.GetTargetPosition(GameMain.TargetType.Honey, out start))
        {
            Transform flyer = transform;
            // Clearing State stops the per-frame dead check while the object is still flying.
            State = null;
            GameMain.Instance.PreTargetDropOut(GameMain.TargetType.Honey);
            GameMain.Instance.FlyToTarget(start, flyer, () =>
            {
                GameMain.Instance.OnTargetPopped(GameMain.TargetType.Honey);
                Destroy(gameObject);
            });
        }
        else
        {
            base.OnDead();
        }
	}

	public override void Pop()
	{
		// Unlike the base Pop, the effect name is fixed and the spawn point is lowered 80 units
		// below half a block height. The effect and sound play even when PoppingEffName is empty.
		var blockSize = GameMain.Instance.GetBlockSize(0).y;
		{
			var effectName = "honey0";
			var pos = transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * blockSize - 80f, 0));
			GameUtility.PlayPooledAuto(effectName, GameMain.Instance.GetPopEffLayer(effectName), pos, Vector3.one, Quaternion.identity, null, 1.0f);
			PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(SFXPopName);
		}
	}
}
