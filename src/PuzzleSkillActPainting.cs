/*
 * Paint act that recolours one picked node. OnPickNode locks a valid node, opens the palette and
 * listens for a colour or a cancel. OnPickColor stores the colour and starts a blinking tween and
 * the pet cast. CastingSkill then plays the hit effect; when it ends, the tween stops and
 * UseFromBlock rebuilds the node in the chosen colour. A cancel unlocks the node and ends picking.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using PelviRio;
using DG.Tweening;
using UnityEngine.UI;

public class PuzzleSkillActPainting : PuzzleSkillAct
{
	Tween Pikapika;
	UIPuzzlePallete mPallete;
	/// <summary>
	/// Colour chosen in the palette and applied in UseFromBlock.
	/// </summary>
	PuzzleNodeInstance.NodeValue mValue;
	public PuzzleSkillActPainting(GameDataSkill.SkillActData data) : base(data)
	{
	}
	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		mPickNode.UnLock();
		mPickNode.SceneNode.FSM.DoIdle();
        PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
        key.Prop.Value = mValue;
        key.Force = true;
        // Keeps the node's combo flag while replacing only its colour.
        key.Prop.Combo = mPickNode.IsComboNode();
		key.GeneratingEff = "FX_LastBouns_Target";
		trigger.ExecuteKey(key);
		// Cleared so that OnPickColor's null check ignores any later colour event.
		mPickNode = null;
	}
    public override bool IsTargetNode(PuzzleNodeInstance node)
    {
		return node.CanBePopped() && 
                node.IsNormalNode() && 
                !node.IsComboNode();
    }

	public override bool DarkOnPanOrNode()
	{
		return false;
	}

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
		if (!IsTargetNode(node))
			return false;

        base.OnPickNode(node);
		mPickNode = node;
		mPickNode.Lock();
		GameMain.Instance.UIPallete.gameObject.SetActive(true);
		GameMain.Instance.UIPallete.Show();
		CitrusEventManager.instance.AddListener<UIPuzzlePallete.PalleteColorPickedEvent>(OnPickColor, false);
		CitrusEventManager.instance.AddListener<UIPuzzlePallete.PalleteCancelEvent>(OnPickCancel, false);
		return true;
    }
    public void OnPickCancel(UIPuzzlePallete.PalleteCancelEvent e)
    {
		mPickNode.UnLock();
		mPickNode.DoIdle();
		GameMain.Instance.EndPicking(this);
		// Both listeners are removed on either outcome, so palette events stop reaching this act.
		CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteColorPickedEvent>(OnPickColor);
		CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteCancelEvent>(OnPickCancel);

	}
	// 색을 골랐음
	public void OnPickColor(UIPuzzlePallete.PalleteColorPickedEvent e) 
	{
		if (mPickNode != null)
		{
			GameMain.Instance.EndPicking(this);
			//do tween twinkle
			Pikapika = mPickNode.SceneNode.GetComponent<Image>().DOColor(new Color(1f, 1f, 1f, 0.5f), 0.5f).SetLoops(99, LoopType.Yoyo);
			mValue = e.Value;
			GameMain.Instance.OnPetSkillCasting(0, 0);
			CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteColorPickedEvent>(OnPickColor);
			CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteCancelEvent>(OnPickCancel);
		}
	}


	public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		Vector3 worldPos = mPickNode.SceneNode.transform.parent.TransformPoint(mPickNode.SceneNode.transform.localPosition + new Vector3(0.0f, 0.5f * GameMain.Instance.GetBlockSize(0).y, -100f));
		GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), worldPos, Vector3.one, Quaternion.identity,
			delegate ()
			{
				if (Pikapika != null)
				{
					// Rewind restores the original colour before the node is repainted.
					Pikapika.Rewind(true);
					Pikapika.Kill();
				}
					
				Singleton<GameSoundManager>.Instance.Play(e.SFX, 0.1f, true, GameSoundManager.SFXPriority.Kickable, GameSoundManager.SFXSourceType.Basic);
				UseFromBlock(mPickNode.StayingBlock);
			}, 0.7f);
	}

}
