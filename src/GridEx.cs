using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A GridLayoutGroup helper that sizes the grid's rect to its logical cells. The logical cell
/// count may differ from the children present (cells can be unloaded while off screen); until
/// SetLogicChildCount is called it is the child count. The borders are the cell positions of the
/// first and last row and column, laid out from the top left: mLastBorder[0] left, [1] right,
/// [2] top, [3] bottom.
/// </summary>
public class GridEx : MonoBehaviour
{
    public bool AutoSize = true;

    protected GridLayoutGroup mGrid;
    protected float[] mLastBorder = new float[4];

    private int mLogicChildCount = -1;

    // Use this for initialization
    void Start ()
    {
        mGrid = GetComponent<GridLayoutGroup>();
    }

    // Update is called once per frame
    void Update ()
    {
        CheckBorderChange();
    }

    /// <summary>
    /// The size follows on the next border check, in Update.
    /// </summary>
    public void SetLogicChildCount(int count)
    {
        mLogicChildCount = count;
    }

    /// <summary>
    /// Recomputes the borders and resizes only when they changed.
    /// </summary>
    protected void CheckBorderChange()
    {
        int count = mLogicChildCount >= 0 ? mLogicChildCount : transform.childCount;

        float[] border = new float[4];
        if (count > 0)
        {
            int columns = count;
            int rows = 1;
            if (mGrid.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                columns = Mathf.Min(count, mGrid.constraintCount);
                rows = (count + mGrid.constraintCount - 1) / mGrid.constraintCount;
            }
            else if (mGrid.constraint == GridLayoutGroup.Constraint.FixedRowCount)
            {
                rows = Mathf.Min(count, mGrid.constraintCount);
                columns = (count + mGrid.constraintCount - 1) / mGrid.constraintCount;
            }
            border[1] = (columns - 1) * (mGrid.cellSize.x + mGrid.spacing.x);
            border[3] = -(rows - 1) * (mGrid.cellSize.y + mGrid.spacing.y);
        }

        bool bChanged = false;
        for (int i = 0; i < 4; i++)
        {
            if (!border[i].Equals(mLastBorder[i]))
            {
                bChanged = true;
            }
        }

        if (bChanged)
        {
            mLastBorder = border;
            UpdateSizeDelta();
        }
    }

    /// <summary>
    /// Fits both axes to the borders plus padding and one cell; an empty span gives zero.
    /// </summary>
    protected virtual void UpdateSizeDelta()
    {
        if (AutoSize)
        {
            float tWidth = mLastBorder[1] - mLastBorder[0];
            if (!tWidth.Equals(0))
            {
                tWidth += mGrid.padding.left + mGrid.padding.right;
                tWidth += mGrid.cellSize.x;
            }
            float tHeight = mLastBorder[2] - mLastBorder[3];
            if (!tHeight.Equals(0))
            {
                tHeight += mGrid.padding.top + mGrid.padding.bottom;
                tHeight += mGrid.cellSize.y;
            }
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tWidth, tHeight);
        }
    }
}
