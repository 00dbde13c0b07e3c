/*
 * Builds the list of scene-0 blocks hit by an effect that starts at a trigger block. Each pattern
 * is a list of PatternFunc tests made from paired offset and range arrays: a range of 0 gives a
 * whole row or column, and a positive range limits it to a centered span. Setup adds every block
 * that passes at least one test. Then it adds or removes the trigger as includeSelf asks. The
 * static arrays are ready-made offset and range pairs, such as crosses and squares.
 */
using System.Collections.Generic;

public class PuzzlePatternGroup
{
    /// <summary>
    /// Tests one candidate block against the trigger block; a match puts it in BlockList.
    /// </summary>
    public abstract class PatternFunc
    {
        public abstract bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode);
    }

    public class PatternFuncHorizental : PuzzlePatternGroup.PatternFunc
    {
        private int mYOffset;

        public PatternFuncHorizental(int yOffset = 0)
        {
            mYOffset = yOffset;
        }

        public override bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode)
        {
            // Matches every block in the row mYOffset rows from the base, with no limit on x.
            return baseBlock.Coord.y + mYOffset == compareNode.Coord.y;
        }
    }

    /// <summary>
    /// A row test limited to the x offsets listed in mRange.
    /// </summary>
    public class PatternFunHorizentalRanged : PuzzlePatternGroup.PatternFuncHorizental
    {
        private int[] mRange;

        public PatternFunHorizentalRanged(int yOffset, int[] range) : base(yOffset)
        {
            mRange = range;
        }

        public PatternFunHorizentalRanged(int yOffset, int length)
            : base(yOffset)
        {
            // Builds a centered span: length 3 gives -1, 0, 1, and length 4 gives -2, -1, 0, 1,
            // because length / 2 rounds down.
            mRange = new int[length];
            for (int i = 0; i < mRange.Length; i++)
            {
                mRange[i] = i - length / 2;
            }
        }

        public override bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode)
        {
            bool tX = false;
            foreach (int x in mRange)
            {
                if (baseBlock.Coord.x + x == compareNode.Coord.x)
                {
                    tX = true;
                    break;
                }
            }

            // Both the row and one of the listed x offsets must match.
            return base.Compare(baseBlock, compareNode) && tX;
        }
    }

    public class PatternFuncVertical : PuzzlePatternGroup.PatternFunc
    {
        private int mXOffset;

        public PatternFuncVertical(int offset = 0)
        {
            mXOffset = offset;
        }

        public override bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode)
        {
            // Matches every block in the column mXOffset columns from the base, with no limit on
            // y.
            return baseBlock.Coord.x + mXOffset == compareNode.Coord.x;
        }
    }

    /// <summary>
    /// A column test limited to the y offsets listed in mRange.
    /// </summary>
    public class PatternFunVerticalRanged : PuzzlePatternGroup.PatternFuncVertical
    {
        private int[] mRange;

        public PatternFunVerticalRanged(int xOffset, int[] range) : base(xOffset)
        {
            mRange = range;
        }

        public PatternFunVerticalRanged(int xOffset, int length)
            : base(xOffset)
        {
            mRange = new int[length];
            for (int i = 0; i < mRange.Length; i++)
            {
                // Centered the same way as the row span: length 5 gives -2 to 2.
                mRange[i] = i - length / 2;
            }
        }

        public override bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode)
        {
            bool tX = false;
            foreach (int y in mRange)
            {
                if (baseBlock.Coord.y + y == compareNode.Coord.y)
                {
                    tX = true;
                    break;
                }
            }

            return base.Compare(baseBlock, compareNode) && tX;
        }
    }

    public class PatternFuncColor : PuzzlePatternGroup.PatternFunc
    {
        private PuzzleNodeInstance.NodeValue mValue;

        public PatternFuncColor(PuzzleNodeInstance.NodeValue value)
        {
            mValue = value;
        }

        /// <summary>
        /// Ignores position and the base block. It needs a node on the candidate block that has no
        /// honey, is Normal or LockedNormal, and has exactly this color. A color of None never
        /// matches.
        /// </summary>
        public override bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode)
        {
            PuzzleNodeInstance tInstance = compareNode.StayingNode as PuzzleNodeInstance;
            if (tInstance == null)
                return false;
            if (tInstance.HaveHoney())
                return false;
            return (tInstance.Type == PuzzleNodeInstance.NodeType.Normal || tInstance.Type == PuzzleNodeInstance.NodeType.LockedNormal)
            && mValue == tInstance.Value && mValue != PuzzleNodeInstance.NodeValue.None;
        }
    }

    public class PatternFuncAll : PuzzlePatternGroup.PatternFunc
    {
        public PatternFuncAll()
        {
        }

        public override bool Compare(PuzzleBlock baseBlock, PuzzleBlock compareNode)
        {
            return true;
        }
    }

    /// <summary>
    /// Count comes after the real patterns and has no case in SetupPatterns.
    /// </summary>
    public enum Pattern
    {
        Hor,
        Ver,
        HV,
        Area,
        NodeColor,
        All,
        Count
    }

    /// <summary>
    /// A single offset of 0: only the trigger's own row or column.
    /// </summary>
    public static int[] Offset1 = new int[1];
    public static int[] Offset3 = new int[] {-1, 0, 1};
    public static int[] Offset5 = new int[] {-2, -1, 0, 1, 2};
    public static int[] Offset7 = new int[] {-3, -2, -1, 0, 1, 2, 3};

    /// <summary>
    /// A range of 0 gives an unlimited line, while {3} and {5} limit the single line to centered
    /// spans of 3 or 5.
    /// </summary>
    public static int[] RangeUnimitedLine1 = new int[1];
    public static int[] RangeLimitedLine1_3 = new int[] {3};
    public static int[] RangeLimitedLine1_5 = new int[] {5};

    public static int[] RangeUnlimitedLine3 = new int[3];
    /// <summary>
    /// Paired with Offset3 or Offset5, these give a plus or diamond shape: the middle line is
    /// longest and the outer lines only cover the center cell.
    /// </summary>
    public static int[] RangeCross3 = new int[] {1, 3, 1};
    public static int[] RangeCross5 = new int[] {1, 3, 5, 3, 1};

    /// <summary>
    /// Paired with the offset array of the same size in the Area pattern, these give a 1×1, 3×3,
    /// 5×5 or 7×7 square around the trigger.
    /// </summary>
    public static int[] RangeArea1 = new int[] {1};
    public static int[] RangeArea3 = new int[] {3, 3, 3};
    public static int[] RangeArea5 = new int[] {5, 5, 5, 5, 5};
    public static int[] RangeArea7 = new int[] {7, 7, 7, 7, 7, 7, 7};

    /// <summary>
    /// The block the effect starts from and the base that every position test measures against.
    /// </summary>
    protected PuzzleBlockInstance mTrigger;
    public PuzzleNodeInstance.NodeValue Value = PuzzleNodeInstance.NodeValue.None;

    protected List<PatternFunc> mPatterns = new List<PatternFunc>();
    public List<PuzzleBlockInstance> BlockList = new List<PuzzleBlockInstance>();
    /// <summary>
    /// When true the trigger always ends up in BlockList; when false it is removed even if a
    /// pattern matched it.
    /// </summary>
    protected bool mIncludeSelf = true;

    public PuzzlePatternGroup(PuzzleBlockInstance trigger, Pattern pat, int[] offset, int[] range,
        PuzzleNodeInstance.NodeValue value = PuzzleNodeInstance.NodeValue.None, bool includeSelf = true)
    {
        mTrigger = trigger;
        mIncludeSelf = includeSelf;
        Value = value;

        // Patterns must exist before Setup scans the blocks. Setup is virtual and runs here, so an
        // override runs before any derived constructor body.
        SetupPatterns(pat, offset, range, value);
        Setup();
    }

    protected virtual void Setup()
    {
        List<PuzzleBlock> tPuzzleBlocks = GameMain.Instance.GetScene(0).PuzzleBlocks;
        // Blocks are scanned in scene order, and the break after the first matching pattern keeps
        // each block from being added twice.
        for (int i = 0; i < tPuzzleBlocks.Count; i++)
        {
            PuzzleBlock tBlock = tPuzzleBlocks[i];
            for (int p = 0; p < mPatterns.Count; p++)
            {
                var tPattern = mPatterns[p];
                if (tPattern.Compare(mTrigger, tBlock))
                {
                    BlockList.Add(tBlock as PuzzleBlockInstance);
                    break;
                }
            }
        }

        // Applied after the scan, so includeSelf overrides whatever the patterns decided about the
        // trigger.
        if (mTrigger != null)
        {
            if (BlockList.Contains(mTrigger) && !mIncludeSelf)
            {
                BlockList.Remove(mTrigger);
            }
            else if (!BlockList.Contains(mTrigger) && mIncludeSelf)
            {
                BlockList.Add(mTrigger);
            }
        }
    }

    /// <summary>
    /// A positive range gives a limited span, and a range of 0 or less gives the whole row.
    /// </summary>
    protected PatternFunc CreateHorLine(int offset, int range)
    {
        if (range > 0)
            return new PatternFunHorizentalRanged(offset, range);
        else
            return new PatternFuncHorizental(offset);
    }

    protected PatternFunc CreateVerLine(int offset, int range)
    {
        if (range > 0)
            return new PatternFunVerticalRanged(offset, range);
        else
            return new PatternFuncVertical(offset);
    }

    protected void SetupPatterns(Pattern pat, int[] offset, int[] range, PuzzleNodeInstance.NodeValue value)
    {
        // Offset and range must both be given with equal lengths, or both be left out. On a
        // mismatch no pattern is added, so Setup can only add the trigger. Leaving both out suits
        // NodeColor and All, which do not read them.
        if ((offset != null && range != null && offset.Length != range.Length) ||
            (offset == null && range != null) || (offset != null && range == null))
        {
            PelviRio.GameDebug.LogError("Offset not matching range when setting up Pattern");
            return;
        }

        switch (pat)
        {
            case Pattern.Hor:
                for (int i = 0; i < offset.Length; i++)
                {
                    mPatterns.Add(CreateHorLine(offset[i], range[i]));
                }

                break;
            case Pattern.Ver:
                for (int i = 0; i < offset.Length; i++)
                {
                    mPatterns.Add(CreateVerLine(offset[i], range[i]));
                }

                break;
            // Each offset adds both a column and a row, so Offset1 with RangeUnimitedLine1 gives
            // the full cross through the trigger.
            case Pattern.HV:
                for (int i = 0; i < offset.Length; i++)
                {
                    mPatterns.Add(CreateVerLine(offset[i], range[i]));
                    mPatterns.Add(CreateHorLine(offset[i], range[i]));
                }

                break;
            // Built from columns only: Offset3 with RangeArea3 gives columns -1, 0 and 1, each
            // spanning y -1 to 1, which makes a 3×3 square.
            case Pattern.Area:
                for (int i = 0; i < offset.Length; i++)
                {
                    mPatterns.Add(CreateVerLine(offset[i], range[i]));
                }

                break;
            case Pattern.NodeColor:
                // Only this case and All use the value; the position cases ignore it.
                mPatterns.Add(new PatternFuncColor(value));
                break;
            case Pattern.All:
                mPatterns.Add(new PatternFuncAll());
                break;
        }
    }
}
