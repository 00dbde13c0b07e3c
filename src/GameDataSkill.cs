/*
 * Wraps one skill row: plain properties pass through name, description, timing values,
 * probability, mana cost and type, while StartAct lazily bundles the start_* fields into a
 * SkillActData.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataSkill : GDEDataWrapper<GameDataEditor.GDESkillData>
{
    /// <summary>
    /// 技能动作数据， 便于技能编辑器试效果
    /// </summary>
    protected SkillActData mStartAct;

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public SkillActData StartAct
    {
        get
        {
            // Built on first read and cached; nothing in this class clears mStartAct, so later
            // reads return the same object. When start_base is -1 or lower nothing is built, so
            // every read returns null and checks again.
            if (mStartAct == null)
            {
                if (mGDEData.start_base > -1)
                {
                    mStartAct = new SkillActData(
                        mGDEData.start_base,
                        mGDEData.start_anim_id,
                        mGDEData.start_range,
                        mGDEData.start_range_prob,
                        mGDEData.start_target,
                        mGDEData.start_damage,
                        mGDEData.start_count,
                        mGDEData.start_count_prob);
                }
            }

            return mStartAct;
        }
    }

    public string Name
    {
        get
        {
            return mGDEData.name;
        }
    }

    public string Desc
    {
        get
        {
            return mGDEData.desc;
        }
    }

    public int Remaining
    {
        get
        {
            // Remaining reads remain, and Starting below reads start.
            return mGDEData.remain;
        }
    }

    public int Starting
    {
        get
        {
            return mGDEData.start;
        }
    }

    public int Probability
    {
        get
        {
            return mGDEData.probability;
        }
    }

    public int MpCost
    {
        get
        {
            return mGDEData.mp;
        }
    }

    public int Type
    {
        get
        {
            return mGDEData.type;
        }
    }

    /// <summary>
    /// Groups one action's fields: action and animation ids, range ids with their probabilities, a
    /// target id, damage values, and counts with their probabilities.
    /// </summary>
    public class SkillActData
    {
        public int ActId;
        public int AnimId;
        public List<int> RangeId;
        public List<int> RangeProb;
        public int TargetId;
        public List<int> Damage;
        public List<int> Count;
        public List<int> CountProb;
        /// <summary>
        /// Arguments go in the same order as the fields; StartAct passes start_base as aid, so
        /// ActId holds the base id.
        /// </summary>
        public SkillActData(int aid, int animid, List<int> rid, List<int> rProb, int tid, List<int> d, List<int> c, List<int> cProb)
        {
            ActId = aid;
            AnimId = animid;
            RangeId = rid;
            RangeProb = rProb;
            TargetId = tid;
            Damage = d;
            Count = c;
            CountProb = cProb;
        }
    }
}
