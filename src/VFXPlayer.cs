/*
 * Plays particle effects loaded from Resources at a screen position, parented under a dedicated
 * camera; the instance is looked up by the scene object name VFXPlayer and then cached.
 */
using UnityEngine;

public class VFXPlayer : MonoBehaviour {
    static VFXPlayer sSelf;
    [SerializeField]
    Camera VFXCamera;

    public static VFXPlayer Instance
    {
        get
        {
            if(!sSelf)
            {
                sSelf = GameObject.Find("VFXPlayer").GetComponent<VFXPlayer>();
            }
            return sSelf;
        }
    }

    public void Play(string path , Vector3 screenPos)
    {
        ParticleSystem vp = Instantiate<ParticleSystem>(Resources.Load<ParticleSystem>(path)) as ParticleSystem;
        if (vp != null)
        {
            // The z of screenPos sets how far from VFXCamera the effect appears.
            screenPos = VFXCamera.ScreenToWorldPoint(screenPos);
            vp.gameObject.transform.parent = VFXCamera.transform;
            vp.gameObject.transform.localRotation = Quaternion.identity;
            vp.gameObject.transform.localScale = Vector3.one;
            vp.gameObject.transform.position = screenPos;
            vp.Play();
            // The instance is destroyed after one cycle of the system.
            Object.Destroy(vp.gameObject , vp.duration);
        }
    }

}
