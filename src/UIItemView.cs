/*
 * At start, fills a grid with one tile for each item the user holds, showing the owned count.
 * Tapping a tile opens the item detail popup.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIItemView : MonoBehaviour
{
    public Transform ItemGrid;

    public UIItem ItemPrefeb;

	// Use this for initialization
	void Start ()
	{
		foreach (var id in UserItemManager.Instance.GetCurrentUserItems().Keys)
		{
		    var item = Instantiate(ItemPrefeb);
            {
		        var d = GameItemManager.Instance.GetItem(id);

				if (d == null)
                {
                    continue;
                }

		        // Items whose Hidden value is 0 are left out, so only items with a nonzero value
		        // are listed.
		        if (d.Hidden == 0)
		        {
		            continue;
		        }

                item.SetItem(d.Id, 0, UIItem.CountDisplayType.ItemCount);

		        TransformUtility.SetParent(item.transform, ItemGrid, false);

				// 觸碰道具後顯示該道具詳盡說明
                item.GetComponent<Button>().onClick.AddListener(delegate
                {
                    GameItemMain.Instance.ShowItemDetail(d.Id, d.Desc, d.Desc, GameItemManager.Instance.CanUse(d.Id));
                });
            }
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
