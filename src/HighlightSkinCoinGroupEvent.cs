/*
 * Empty event that UISkinChooseCell raises when coins fall short, after which UISkinChooseView
 * highlights its coin group.
 */
using UnityEngine;

using PelviRio;

public class HighlightSkinCoinGroupEvent : CitrusGameEvent {
}
