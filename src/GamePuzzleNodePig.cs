/*
 * Scene node type that adds nothing to GamePuzzleNode's inherited behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodePig : GamePuzzleNode
{

}
