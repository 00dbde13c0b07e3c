/*
 * Asks UIResourceTopMenu to animate an object flying into the diamond counter. When targetId is
 * Gold, the object jumps for duration seconds with jump height and easeType. The menu then credits
 * count Gold and destroys the object.
 */
using UnityEngine;


public class PlayMapGiftGainingEvent : PelviRio.CitrusGameEvent
{
    public GameObject flyingObject;
    public int targetId;
    public float duration;
    public int count;
    public float jump;
    public DG.Tweening.Ease easeType;
    public bool isVertical;
	
    public PlayMapGiftGainingEvent(GameObject o, int id, float d, int c, float j, DG.Tweening.Ease t = DG.Tweening.Ease.OutQuad, bool isVert = false) : base() { flyingObject = o; targetId = id; duration = d; count = c; jump = j; easeType = t; isVertical = isVert;}
}
