/*
 * Event with no data; UIResourceTopMenu highlights its diamond counter on receipt.
 */
using UnityEngine;


public class HiliteDiamondEvent : PelviRio.CitrusGameEvent
{
    public HiliteDiamondEvent() : base() { }
}
