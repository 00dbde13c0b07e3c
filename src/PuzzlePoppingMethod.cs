/*
 * Describes how a pop is carried out: its damage, an optional node value and type, the kind of
 * elimination, whether to play the effect, and the group and neighbour node in play. The
 * constructor defaults give damage 1 and None for everything else.
 */
using System;

public class PuzzlePoppingMethod
{
    public PuzzlePopGroup PoppingGroup;
    public PuzzleNode NeighbourPopNode;
    public PuzzleNodeInstance.NodeValue Value;
    public PuzzleNodeInstance.NodeType Type;
    public bool DoPoppingEff = true;
    protected int mDamage = 1;

    public enum ElimitateType
    {
        None = -1,
        PlayerClick = 0,
        SelfPop = 1,
        Chain = 2,
        Item = 3,
        PuzzleItem = 4,
        Skill = 5,
        GameStart = 6,
        /// <summary>
        /// Count follows the real kinds, so it equals their number, 7.
        /// </summary>
        Count
    }

    public ElimitateType PoppingType = ElimitateType.None;

    public PuzzlePoppingMethod(int d = 1, PuzzleNodeInstance.NodeValue v = PuzzleNodeInstance.NodeValue.None, PuzzleNodeInstance.NodeType t = PuzzleNodeInstance.NodeType.None, ElimitateType eT = ElimitateType.None)
    {
        mDamage = d;
        Value = v;
        Type = t;
        PoppingType = eT;
    }

    public int Damage { get { return mDamage; } }
    /// <summary>
    /// Returns true for any node.
    /// </summary>
    public bool CanPopNode(PuzzleNode node) { return true; }
    /// <summary>
    /// True only for a normal node's click or chain pop that is not in the middle of a neighbour check.
    /// </summary>
    public bool CanPopNeighbour()
    {
        return NeighbourPopNode == null && Type == PuzzleNodeInstance.NodeType.Normal
            && (PoppingType == ElimitateType.Chain || PoppingType == ElimitateType.PlayerClick);
    }
}
