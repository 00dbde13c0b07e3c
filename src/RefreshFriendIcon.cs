/*
 * Payload-free event; GameLevel listens for it to redraw its friend progress marker.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;
public class RefreshFriendIcon : CitrusGameEvent
{
}
