using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using PelviRio;

/// <summary>
/// Sits on a ScrollRect and snaps its content so that one child of the content is in the middle
/// of the view: on request, or after a drag to the nearest child. When a move ends it raises
/// CenterFinishEvent with the child's index.
/// </summary>
public class CenterOnChild : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    // The move time used when none is given (a negative duration).
    public float centerDuration = 0.3f;

    private ScrollRect mScrollRect;
    private Tweener mTweener;
    private bool bCentering = false;
    private int mCenterIndex = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Call once the content's children are in place; a centring asked for earlier is applied.
    /// </summary>
    public void Init()
    {
        mScrollRect = GetComponent<ScrollRect>();
        if (mCenterIndex >= 0)
        {
            SetCenterPositionImmediately(mCenterIndex);
        }
    }

    public bool IsCentering()
    {
        return bCentering;
    }

    public void SetCenterPositionImmediately(int index)
    {
        SetCenterPosition(index, 0f);
    }

    /// <summary>
    /// Moves the content over duration seconds; a negative duration uses centerDuration.
    /// </summary>
    public void SetCenterPosition(int index, float duration)
    {
        if (mScrollRect == null)
        {
            mScrollRect = GetComponent<ScrollRect>();
        }
        RectTransform content = mScrollRect.content;
        // A child not there yet is centred when Init runs.
        mCenterIndex = index;
        if (index < 0 || index >= content.childCount)
        {
            return;
        }

        if (mTweener != null)
        {
            mTweener.Kill();
            mTweener = null;
        }

        Vector3 target = GetCenteredPosition(content.GetChild(index));
        if (duration < 0f)
        {
            duration = centerDuration;
        }
        if (duration.Equals(0f))
        {
            content.localPosition = target;
            bCentering = false;
            CitrusEventManager.instance.Raise(new CenterFinishEvent(index));
            return;
        }

        bCentering = true;
        mTweener = content.DOLocalMove(target, duration);
        mTweener.SetEase(Ease.OutQuad);
        mTweener.OnComplete(() =>
        {
            mTweener = null;
            bCentering = false;
            CitrusEventManager.instance.Raise(new CenterFinishEvent(index));
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (mTweener != null)
        {
            mTweener.Kill();
            mTweener = null;
        }
        bCentering = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetCenterPosition(GetNearestChildIndex(), -1f);
    }

    /// <summary>
    /// The content's local position that puts the child's pivot at the view's centre, moved only
    /// along the axes the ScrollRect scrolls.
    /// </summary>
    private Vector3 GetCenteredPosition(Transform child)
    {
        RectTransform content = mScrollRect.content;
        RectTransform view = transform as RectTransform;
        Vector3 childInView = view.InverseTransformPoint(child.position);
        Vector3 offset = (Vector3)view.rect.center - childInView;
        Vector3 move = view.TransformVector(offset);
        if (content.parent != null)
        {
            move = content.parent.InverseTransformVector(move);
        }
        if (!mScrollRect.horizontal)
        {
            move.x = 0f;
        }
        if (!mScrollRect.vertical)
        {
            move.y = 0f;
        }
        move.z = 0f;
        return content.localPosition + move;
    }

    private int GetNearestChildIndex()
    {
        RectTransform content = mScrollRect.content;
        RectTransform view = transform as RectTransform;
        int nearest = 0;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            float distance = ((Vector2)view.InverseTransformPoint(child.position) - view.rect.center).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = i;
            }
        }
        return nearest;
    }
}
