/*
 * Top menu that shows the Gold count and a sale badge, and redraws them on each
 * ResourceUpdateEvent. It listens to four events only while enabled. Gift events with a Gold
 * target fly an object into the counter, and Gold is credited only when the tween finishes. After
 * UIRestoreLifeView buys lives in the main menu, it sets bWillShowEffect, so the next
 * RefillLifeEvent replays the fill-life effect once.
 */
using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;

public class UIResourceTopMenu : MonoBehaviour
{
    public Transform diamond;

    public GameObject diamondIcon;
    public GameObject diamondVSpace;
    public GameObject onSale;

    public GameObject fillLifeEffect;

    [HideInInspector]
    public bool bWillShowEffect;

    // Use this for initialization
    void Start()
    {
        bWillShowEffect = false;
        UpdateText();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // These registrations are paired with the removals in OnDisable, so a disabled menu
        // receives none of these events.
        PelviRio.CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<PlayMapGiftGainingEvent>(OnPlayMapGiftGainingEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<HiliteDiamondEvent>(OnHiliteDiamondEvent, false);
        PelviRio.CitrusEventManager.instance.AddListener<RefillLifeEvent>(OnRefillLifeEvent, false);
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<PlayMapGiftGainingEvent>(OnPlayMapGiftGainingEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<HiliteDiamondEvent>(OnHiliteDiamondEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<RefillLifeEvent>(OnRefillLifeEvent);
    }

    void OnPlayMapGiftGainingEvent(PlayMapGiftGainingEvent e)
    {
        // Only Gold targets are animated; a targetId of 0 or any other id leaves the flying object
        // untouched.
        if (e.targetId == 0)
        {
            
        }
        else if (e.targetId == (int)eItemID.Gold)
        {
            // In the vertical layout the object lands at the origin of diamondVSpace; otherwise it
            // lands at diamondIcon's local position under diamond.
            if (e.isVertical)
            {
                e.flyingObject.transform.SetParent(diamondVSpace.transform);
                e.flyingObject.transform.DOLocalJump(Vector3.zero, e.jump, 1, e.duration).SetEase(e.easeType);
            }
            else
            {
                e.flyingObject.transform.SetParent(diamond);
                e.flyingObject.transform.DOLocalJump(diamondIcon.transform.localPosition, e.jump, 1, e.duration).SetEase(e.easeType);
            }
            // The scale tween has the same duration as the jump, so its completion marks arrival.
            // At that point the Gold is added, the shrink trigger fires and the object is
            // destroyed. A count of 0 or below still plays the animation but adds nothing.
            e.flyingObject.transform.DOScale(diamondIcon.transform.localScale, e.duration).OnComplete(()=>
            {
                if (e.count > 0)
                {
                    UserItemManager.Instance.AddItem((int)eItemID.Gold, e.count);
                    // Raising this reaches this menu's own OnResourceUpdateEvent, which redraws
                    // the counter with the new total.
                    PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
                }
                diamondIcon.GetComponent<Animator>().SetTrigger("bShrink");

                GameObject.Destroy(e.flyingObject);
            });
        }
    }
    
    void OnHiliteDiamondEvent(HiliteDiamondEvent e)
    {
        UnityScene.GetCurrentScene().HiliteObject(diamond.gameObject, false, 0, false);
    }

    void OnResourceUpdateEvent(ResourceUpdateEvent e)
    {
        UpdateText();
    }

    void OnRefillLifeEvent(RefillLifeEvent e)
    {
        if (bWillShowEffect)
        {
            // Turning the effect off and then on restarts it even if it is still active from a
            // previous refill.
            fillLifeEffect.SetActive(false);
            fillLifeEffect.SetActive(true);
        }
        // Cleared whether or not the effect played, so one arming covers only one refill.
        bWillShowEffect = false;
    }

    //update diamond text and sale badge
    void UpdateText()
    {
        UIUtility.SetText(diamond, GameUtility.TransformToShorterForm(UserItemManager.Instance.GetCount((int)eItemID.Gold)));

        // The badge shows while either of the two purchase counters is still zero.
        onSale.SetActive((UserStatusManager.Instance.GetDavinciPurchase() == 0) || (UserStatusManager.Instance.GetHotDealPurchase() == 0));
    }

    public void AddGold()
    {
        GameMenuMain.Instance.ShowGoldView();
    }

    public void AddDiamond()
    {
        // The status is set before the view opens, so the diamond view can tell the purchase came
        // from this button.
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.buy_gems;
        GameMenuMain.Instance.ShowDiamondView(false);
    }
}
