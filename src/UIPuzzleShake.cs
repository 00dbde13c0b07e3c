/*
 * Fires the animator trigger named in each PerformPuzzleShake event. Listening is tied to enable
 * and disable, so only an active shake view reacts.
 */
using UnityEngine;
using PelviRio;
using DG.Tweening;

public class UIPuzzleShake : MonoBehaviour
{

    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<PerformPuzzleShake>(OnPerformPuzzleShake);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PerformPuzzleShake>(OnPerformPuzzleShake);
    }

    private void OnPerformPuzzleShake(PerformPuzzleShake e)
    {
        anim.SetTrigger(e.trigger);
    }
}
