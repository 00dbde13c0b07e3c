/*
 * Hit-point node drawn as a balloon image. Each pop plays a biscuit effect chosen by the remaining
 * hit points and deals one damage. It then either swaps the sprite and plays the sound with Switch
 * 0, or plays it with Switch 1 and pops for real.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 慢速糕点
public class GamePuzzleNodeBalloon : GamePuzzleNode
{
    public Image BalloonImage;
    public List<Sprite> BalloonSprites;

    private FMODUnity.StudioEventEmitter emitter;
    [SerializeField] private string BiscuitSfxName;
    private Dictionary<string, float> sfxParams = new Dictionary<string, float>();
    private readonly string sfxParamName = "Switch";

    /// <summary>
    /// Seeds the Switch parameter once so DoPop can overwrite its value before each sound.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        emitter = gameObject.GetComponent<FMODUnity.StudioEventEmitter>();
        sfxParams.Add(sfxParamName, 0);
    }

    public override void Reset()
    {
        base.Reset();
        // A reset always shows sprite 2, and the balloon is hidden while the node has honey until
        // EnableBalloon shows it.
        BalloonImage.sprite = BalloonSprites[2];
        BalloonImage.gameObject.SetActive(!NodeInstance.HaveHoney());
    }

    public override void DoPop()
    {
        // Named from hit points before damage: 3 gives "FX_Biscuits_01", 1 gives "FX_Biscuits_03".
        string balloonPopName = "FX_Biscuits_0" + (4 - NodeInstance.HitPoint).ToString();

        GameUtility.PlayPooledAuto(balloonPopName,
            GameMain.Instance.GetPopEffLayer(balloonPopName),
            BalloonImage.transform.position,
            Vector3.one,
            Quaternion.identity, null, 1.0f);

        NodeInstance.DoDamage(1);

        if (NodeInstance.HitPoint > 0)
        {
            sfxParams[sfxParamName] = 0;
            PelviRio.Singleton<GameSoundManager>.Instance.PlaySFXWithParams(emitter, sfxParams);
            // Sprite index is hit points minus one, so 2 remaining shows BalloonSprites[1].
            BalloonImage.sprite = BalloonSprites[NodeInstance.HitPoint - 1];
            FSM.DoIdle();
        }
        else
        {
            sfxParams[sfxParamName] = 1;
            PelviRio.Singleton<GameSoundManager>.Instance.PlaySFXWithParams(emitter, sfxParams);
            base.DoPop();
        }

    }

    protected override void ResetSize()
    {
        var rt = transform as RectTransform;
        TransformUtility.FullInGridCell(rt);
        // Pivot at the bottom center, then raised 25 units in the cell.
        rt.pivot = new Vector2(0.5f, 0f);
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + 25f);
    }

    public void EnableBalloon()
    {
        BalloonImage.gameObject.SetActive(true);
    }
}
