using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Quantity picker: the player steps a count between a minimum and a maximum and sees its total
/// cost; confirming hands the count to the callback and hides the view.
/// </summary>
public class UICollectView : MonoBehaviourEx
{
    public Image costIcon;
    public Transform countText;
    public Transform costText;
    public Button confirmBtn;

    private int cost;
    private int maxCount;
    private int minCount;
    private int step;
    private GameFormulaManager.FormulaName formula;
    private int count;
    private Callback<int> callback;

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// cost is the price of one; with a formula, the formula gives the total for the count
    /// instead. The count starts at minCount.
    /// </summary>
    public void Show(int costId, int cost, int maxCount, int minCount, int step, GameFormulaManager.FormulaName formula)
    {
        gameObject.SetActive(true);
        this.cost = cost;
        this.maxCount = maxCount;
        this.minCount = minCount;
        this.step = step;
        this.formula = formula;
        count = minCount;
        costIcon.sprite = UIUtilityManager.GetItemImage(costId);
        UpdateCount();
    }

    public void SetConfirm(Callback<int> cb)
    {
        callback = cb;
    }

    public void OnAdd()
    {
        if (count + step <= maxCount)
        {
            count += step;
            UpdateCount();
        }
    }

    public void OnReduce()
    {
        if (count - step >= minCount)
        {
            count -= step;
            UpdateCount();
        }
    }

    private int GetTotalCost()
    {
        if (formula == GameFormulaManager.FormulaName.None)
        {
            return cost * count;
        }
        return (int)GameFormulaManager.GetResult(formula, count);
    }

    /// <summary>
    /// Hides the view even when no callback is set.
    /// </summary>
    public void OnConfirm()
    {
        if (callback != null)
        {
            callback(count);
        }
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void UpdateCount()
    {
        UIUtility.SetText(countText, count);
        UIUtility.SetText(costText, GetTotalCost());
        // Nothing can be picked when the limit is below the minimum.
        confirmBtn.interactable = count <= maxCount;
    }
}
