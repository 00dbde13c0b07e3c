/*
 * Hit-point node with up to five textures. Each non-final pop plays a cake effect and a sound
 * chosen by the remaining hit points, then returns to idle; at zero it pops for real.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 血量糕点
public class GamePuzzleNodeCake : GamePuzzleHPNode
{
    private FMODUnity.StudioEventEmitter emitter;
    [SerializeField] private string BlackPopSfxName;
    private Dictionary<string, float> sfxParams = new Dictionary<string, float>();
    private readonly string sfxParamName = "Switch";

	public GamePuzzleNodeCake()
	{

	}
	
	/// <summary>
	/// Seeds the Switch parameter once so DoPop only overwrites it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
        emitter = gameObject.GetComponent<FMODUnity.StudioEventEmitter>();
        sfxParams.Add(sfxParamName, 0);
	}

	public override void OnDropOutStart()
	{
		base.OnDropOutStart();
	}

	/// <summary>
	/// Hit points 1 to 5 map to textures 0 to 4; any other value uses texture 0.
	/// </summary>
	protected override Sprite GetCurrentHPTexture()
	{
		switch (NodeInstance.HitPoint)
		{
		case 1:
			return HPTextures[0];
		case 2:
			return HPTextures[1];
		case 3:
			return HPTextures[2];
		case 4:
			return HPTextures[3];
		case 5:
			return HPTextures[4];
		default:
			return HPTextures[0];
		}
	}

	public override void DoPop()
	{
		if (NodeInstance.HitPoint == 0)
		{
			// Zero hit points pops for real and plays the sound with Switch 2.
			base.DoPop();
            sfxParams[sfxParamName] = 2;
            Singleton<GameSoundManager>.Instance.PlaySFXWithParams(emitter, sfxParams);
        }
        else
        {
            string popEffectName = string.Empty;
            // Hit points 1 and 2 use Switch 1 with FX_Cake2 or FX_Cake3. Hit points 3 and any
            // higher value use Switch 0, with FX_Cake4 and FX_Cake5 respectively.
            if (NodeInstance.HitPoint == 1)
            {
                sfxParams[sfxParamName] = 1;
                popEffectName = "FX_Cake2";
            }
            else if (NodeInstance.HitPoint == 2)
            {
                sfxParams[sfxParamName] = 1;
                popEffectName = "FX_Cake3";
            }
            else if (NodeInstance.HitPoint == 3)
            {
                sfxParams[sfxParamName] = 0;
                popEffectName = "FX_Cake4";
            }
            else
            {
                sfxParams[sfxParamName] = 0;
                popEffectName = "FX_Cake5";
            }

            Singleton<GameSoundManager>.Instance.PlaySFXWithParams(emitter, sfxParams);

            // The effect plays half a block above the node's position.
            Vector3 pos = transform.parent.TransformPoint(transform.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize().y, 0f));
            GameUtility.PlayPooledAuto(popEffectName, GameMain.Instance.GetPopEffLayer(popEffectName), pos, Vector3.one, Quaternion.identity, null, 1f);
            FSM.DoIdle();
        }
	}
}
