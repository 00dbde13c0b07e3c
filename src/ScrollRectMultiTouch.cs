/*
 * Restricts a ScrollRect drag to one touch: a drag starts only when exactly one finger is down,
 * and later drag and end events take their position from that finger, so other fingers don't move
 * the content.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectMultiTouch : ScrollRect
{
    /// <summary>
    /// Finger being tracked, or -1 when no drag is active; OnDrag and OnEndDrag ignore events while
    /// it is -1.
    /// </summary>
    int fingerId = -1;
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (Input.touches.Length != 1) return;
        eventData.position = Input.touches[0].position;
        fingerId = Input.touches[0].fingerId;
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (fingerId == -1) return;
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            if (Input.touches[i].fingerId == fingerId)
            {
                eventData.position = Input.touches[i].position;
                base.OnDrag(eventData);
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (fingerId == -1) return;
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            if (Input.touches[i].fingerId == fingerId)
            {
                eventData.position = Input.touches[i].position;
                base.OnEndDrag(eventData);
                fingerId = -1;
            }
        }
    }

}
