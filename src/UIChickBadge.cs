using UnityEngine;
using UnityEngine.UI;

public class UIChickBadge : MonoBehaviour
{

    public Animator anim;
    public Image light;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows the light overlay for a lit badge and hides it for a dark one.
    /// </summary>
    public void SetLightDark(bool bLight)
    {
        light.gameObject.SetActive(bLight);
    }
}
