/*
 * An owl node that takes one damage per pop. At zero hit points it moves to the upper node layer,
 * pops and stops its animator. Otherwise it plays the wake sound and animation, returns to idle,
 * and starts a chain of random "play" triggers: the first after 3 to 25 seconds, then every 5 to
 * 10 seconds. Update watches the logic node's IsRecover flag to put the owl back to sleep and end
 * that chain.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeOwl : GamePuzzleNode
{
    public string AwakeSFXName;

    private Animator controller;

    private const string mZZZ = "FX_Owl_ZZZ";

    private const string mFly = "Fx_Owl_Fly";

    private float popFlyDelay = 0.1f;

    public override void Reset()
    {
        base.Reset();
        // The base image is hidden; the owl is drawn by its child animator.
        GetComponent<Image>().enabled = false;
        controller = GetComponentInChildren<Animator>();
    }

    public override void OnLoadToScene()
    {

        base.OnLoadToScene();
    }

    public override void DoPop()
    {
        NodeInstance.DoDamage(1);
        if (NodeInstance.HitPoint == 0)
        {
            // Moved to the upper layer before popping so the owl's exit is drawn above the other
            // nodes.
            transform.SetParent(GameMain.Instance.NodeUpperLayer);
            base.DoPop();
            controller.Stop();
        }
        else
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(AwakeSFXName);
            controller.SetTrigger("owl_wake");
            FSM.DoIdle();
            StartCoroutine(crPlayAnim(3, 25));
        }
    }

    IEnumerator crPlayAnim(float min, float max)
    {
        float delay = Random.Range(min, max);
        yield return new WaitForSeconds(delay);
        controller.SetTrigger("play");

        // Each run starts the next one, so the chain goes on until StopAllCoroutines in Update
        // ends it.
        StartCoroutine(crPlayAnim(5, 10));
        
    }

    protected override void Update()
    {
        base.Update();
        PuzzleNodeOwl owlNode = NodeInstance as PuzzleNodeOwl;
        // The flag is consumed here so sleep is triggered once, and only when the animator isn't
        // already in its Sleep state.
        if (owlNode != null && owlNode.IsRecover && !IsInState("Sleep"))
        {
            owlNode.IsRecover = false;
            controller.SetTrigger("owl_sleep");
            controller.ResetTrigger("play");
            StopAllCoroutines();
        }
    }

    bool IsInState(string name)
    {
        // Checks only animator layer 0, and answers false before Reset has found the animator.
        return (controller != null) && (controller.GetCurrentAnimatorStateInfo(0).IsName(name));
    }
}
