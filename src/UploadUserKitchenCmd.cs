/*
 * Four upload commands for kitchen state. One sends the cooking start, recipe ids and ready food
 * keys and values together, and three send one part each under their own command names. Every
 * Serialize writes the base fields first and its own fields only while the archive is sending, so
 * on a receive nothing of its own is read.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserKitchenCmd : UploadCmd
{
    public long CookingBegin;
    public List<int> RecipeIds;
    public List<int> ReadyFoodKeys;
    public List<int> ReadyFoodValues;

    public UploadUserKitchenCmd()
    {
        SetUploadCmd("uploaduserkitchen", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);
        if (ar.IsSending())
        {
            // CookingBegin goes by ref as a plain value. The lists are passed as references, and
            // the caller must set them before sending.
            ar.DoSomething("CookingBegin", ref CookingBegin);
            ar.DoSomething("RecipeIds", RecipeIds);
            ar.DoSomething("ReadyFoodKeys", ReadyFoodKeys);
            ar.DoSomething("ReadyFoodValues", ReadyFoodValues);
        }
    }
}

public class UploadCookingBeginsCmd : UploadCmd
{
    public long CookingBegin;

    public UploadCookingBeginsCmd()
    {
        SetUploadCmd("uploadcookingbegins", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);
        if (ar.IsSending())
        {
            ar.DoSomething("CookingBegin", ref CookingBegin);
        }
    }
}

public class UploadRecipeIdsCmd : UploadCmd
{
    public List<int> RecipeIds;

    public UploadRecipeIdsCmd()
    {
        SetUploadCmd("uploadrecipeids", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);
        if (ar.IsSending())
        {
            ar.DoSomething("RecipeIds", RecipeIds);
        }
    }
}

public class UploadReadyFoodCmd : UploadCmd
{
    public List<int> ReadyFoodKeys;
    public List<int> ReadyFoodValues;

    public UploadReadyFoodCmd()
    {
        SetUploadCmd("uploadreadyfood", true, true);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);
        if (ar.IsSending())
        {
            // Keys are written before values, as two separate entries under these names.
            ar.DoSomething("ReadyFoodKeys", ReadyFoodKeys);
            ar.DoSomething("ReadyFoodValues", ReadyFoodValues);
        }
    }
}
