/*
 * Mole hole cell: a block view with hole and light animators that spawns a mole node on request.
 * ReadyToGenerate plays the animators and a sound, then forces a Mole node into the block. MoleDie
 * plays the quit sound and briefly sets IdlePower to -1.
 */
using UnityEngine;
using PelviRio;

public class GamePuzzleBlockMoleHole : GamePuzzleBlock
{
    [SerializeField]
    Animator HoleAnimator;
    [SerializeField]
    Animator LightAnimator;
    [SerializeField]
    string GeneratingSFXName;
    [SerializeField]
    string QuitingSFXName;

    int mToGenerate = 0;

    /// <summary>
    /// Empty means no generation is pending and no node sits on the block.
    /// </summary>
    public bool IsEmptyHole()
    {
        return mToGenerate == 0 && BlockInstance.StayingNode == null;
    }

    public void MoleDie()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(QuitingSFXName);
        HoleAnimator.SetInteger("IdlePower", -1);        
        // IdlePower goes back to 0 after 0.1 s on GameMain's timer.
        UnityTimer.Start(GameMain.Instance, 0.1f, ()=>
        {
            HoleAnimator.SetInteger("IdlePower", 0);
        });            
    }

    public void UpdateMoleHole()
    {

    }

    public void ReadyToGenerate()
    {
        HoleAnimator.SetTrigger("Direct");
        LightAnimator.SetTrigger("Outing");

        Singleton<GameSoundManager>.Instance.PlaySFX(GeneratingSFXName);

        // Force is set so the key creates the Mole node through ExecuteKey; SetRow is then called
        // on the new scene node. The pending count is cleared afterwards.
        PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
        key.Prop.Type = PuzzleNodeInstance.NodeType.Mole;
        key.Force = true;
        var instance = BlockInstance.ExecuteKey(key);
        instance.SceneNode.SetRow();
        mToGenerate = 0;
    }
}
