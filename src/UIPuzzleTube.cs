/*
 * Tube view for the puzzle. Each frame it keeps the sucking particles and its child canvas in step
 * with whether GameMain has a flying node. When a suck finishes, it plays a burst effect that a
 * one-second timer stops.
 */
using PelviRio;
using UnityEngine;

public class UIPuzzleTube : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem SuckingFX;

    [SerializeField]
    private ParticleSystem SuckedFX;

    private Animator mAnimator;

    private void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }
	
	// Use this for initialization
	void Start ()
    {
		
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(SuckingFX != null)
        {
            // The effect and canvas change only when the flying-node state and playback disagree,
            // so the effect is not restarted every frame.
            if (!GameMain.Instance.HasFlyingNode() && SuckingFX.isPlaying)
            {
                SuckingFX.Stop();
                GetComponentInChildren<Canvas>().enabled = false;
            }
            else
            if(GameMain.Instance.HasFlyingNode() && !SuckingFX.isPlaying)
            {
                SuckingFX.Play();
                GetComponentInChildren<Canvas>().enabled = true;
            }
        }
	}

    public void Suck()
    {
        mAnimator.SetTrigger("Suck");
    }

    public void SuckDone()
    {
        SuckedFX.Play();

        UnityTimer.Start(GameMain.Instance, 1f, () =>
        {
            SuckedFX.Stop();
        });
    }
}
