/*
 * Three upload commands for ally data. One sends the experience and skill index lists together,
 * and the other two each send one list under its own command name. Each writes the base fields
 * first and its own lists only while the archive is sending. The caller must set the lists.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserAllyCmd : UploadCmd
{
    public List<int> UserAllyExps;
    public List<int> UserAllySkillIndexes;

    public UploadUserAllyCmd()
    {
        SetUploadCmd("uploaduserally", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("UserAllyExps", UserAllyExps);
            ar.DoSomething("UserAllySkillIndexes", UserAllySkillIndexes);
        }
    }
}

public class UploadUserAllyExpsCmd : UploadCmd
{
    /// <summary>
    /// Holds long values, while the combined command sends this same key as int.
    /// </summary>
    public List<long> UserAllyExps;

    public UploadUserAllyExpsCmd()
    {
        SetUploadCmd("uploaduserallyexps", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("UserAllyExps", UserAllyExps);
        }
    }
}

public class UploadUserAllySkillIndexesCmd : UploadCmd
{
    public List<int> UserAllySkillIndexes;

    public UploadUserAllySkillIndexesCmd()
    {
        SetUploadCmd("uploaduserallyskillindexes", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("UserAllySkillIndexes", UserAllySkillIndexes);
        }
    }
}
