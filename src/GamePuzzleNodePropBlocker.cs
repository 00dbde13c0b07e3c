/*
 * Node type that inherits every behaviour of GamePuzzleNodeCake and adds nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodePropBlocker : GamePuzzleNodeCake
{
}
