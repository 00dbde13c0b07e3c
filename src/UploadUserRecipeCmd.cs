/*
 * Uploads recipe levels as two lists, keys and values. They are written after the base fields and
 * only while the archive is sending, and the caller fills both.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserRecipeCmd : UploadCmd
{
    public List<int> RecipeLevelKeys;
    public List<int> RecipeLevelValues;

    public UploadUserRecipeCmd()
    {
        SetUploadCmd("uploaduserrecipe", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("RecipeLevelKeys", RecipeLevelKeys);
            ar.DoSomething("RecipeLevelValues", RecipeLevelValues);
        }
    }
}
