/*
 * Resizes a grid's RectTransform along its constrained axis. Update runs the base class's border
 * check every frame, and the overridden UpdateSizeDelta turns the recorded border span into a
 * width (fixed row count) or a height (fixed column count), leaving the other axis unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GridExUpToDown : GridEx
{

	// Use this for initialization
	void Start ()
    {
        mGrid = GetComponent<GridLayoutGroup>();
	}

    protected override void UpdateSizeDelta()
    {
        if (AutoSize && mGrid.constraint != GridLayoutGroup.Constraint.Flexible)
        {
            if (mGrid.constraint == GridLayoutGroup.Constraint.FixedRowCount)
            {
                float tWidth = mLastBorder[1] - mLastBorder[0];
                // A zero span leaves that axis at 0. Otherwise both paddings and one cell are
                // added: a span of 200, padding 10 and 10, and cell width 100 give a width of 320.
                if (!tWidth.Equals(0))
                {
                    tWidth += mGrid.padding.left + mGrid.padding.right;
                    tWidth += mGrid.cellSize.x;
                }
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tWidth, transform.GetComponent<RectTransform>().sizeDelta.y);
            }
            if (mGrid.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                float tHeight = mLastBorder[2] - mLastBorder[3];
                if (!tHeight.Equals(0))
                {
                    tHeight += mGrid.padding.top + mGrid.padding.bottom;
                    tHeight += mGrid.cellSize.y;
                }
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.GetComponent<RectTransform>().sizeDelta.x, tHeight);
            }
        }
    }

    // Update is called once per frame
    void Update () {
        CheckBorderChange();
	}
}
