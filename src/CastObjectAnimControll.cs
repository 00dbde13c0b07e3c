/*
 * Drives the attached Animator. CastObject sets the Flying trigger once Start has found the
 * Animator, and OnHitTarget calls the hitTarget handler if one is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CastObjectAnimControll : MonoBehaviour {
    public delegate void HitTarget();
    public HitTarget hitTarget;
    Animator animator;

	// Use this for initialization
	void Start () {
        animator =GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CastObject()
    {
        if (animator)
        {
            animator.SetTrigger("Flying");
        }
    }
    public void OnHitTarget()
    {
        if (hitTarget != null)
            hitTarget.Invoke();
    }

}
