/*
 * Keeps a text label in step with the player's diamond count, written in shortened form.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;



public class UILoadingCoin : MonoBehaviour {

	public Text diamond;


	// Use this for initialization
	void Start ()
    {
        UpdateText();
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// The label refreshes on each resource update event while the object is enabled.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
    }

    void UpdateText()
    {
        diamond.text = GameUtility.TransformToShorterForm(UserItemManager.Instance.GetCount(UserItemManager.diamondId));
    }

    void OnResourceUpdateEvent(ResourceUpdateEvent e)
    {        
        UpdateText();
    }
}
