/*
 * Serializable table of drop entries, each pairing a node init prop with a weight that defaults to
 * 100.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;
using UnityEngine.UI;
using PelviRio;
public class GameDroppingSet : MonoBehaviourEx
{
    [System.Serializable]
    public class DropProp
    {
        public PuzzleNodeInstance.NodeInitProp Prop;

        public float ForceWeight = 100.0f;
    }

    public DropProp[] Drops;
}
