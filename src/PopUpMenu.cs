using PelviRio;
using UnityEngine;

public class PopUpMenu : MonoBehaviourEx
{
    [SerializeField]
    private GameObject Root;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Deactivates Root, not this component's own object; Root must be assigned in the inspector.
    /// </summary>
    public void Close()
    {
        Root.SetActive(false);
    }
}
