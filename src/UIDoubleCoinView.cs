/*
 * Shows the remaining event days on start and opens the diamond shop from ShowDetail. It closes
 * itself when the diamond view raises its post-close event, so both popups end together.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIDoubleCoinView : UIMoveAnimationView
{
    public Text timeLeft;

    // Use this for initialization
    void Start ()
    {
        timeLeft.text = GameLevelManager.Instance.EventLeftDays.ToString() + " Days Left";
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    public void ShowDetail()
    {
        CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
    }
    
    /// <summary>
    /// The listener exists only while this view is enabled.
    /// </summary>
    private void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        Close();
    }
}
