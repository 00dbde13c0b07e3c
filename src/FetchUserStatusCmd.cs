/*
 * Fetch command "fetchuserstatus". It sends the base UDID, and on receipt it reads five ints:
 * Progress, UnlockWorld, StarRewardID, KitchenUnlockIndex and KitchenStoreUnlockTimes. When the
 * archive is sending, these fields are left untouched.
 */
using PelviRio;

public class FetchUserStatusCmd : FetchCmd
{
    public int Progress;
    public int UnlockWorld;
    public int StarRewardID;
    //IngredientStore
    public int KitchenUnlockIndex;
    public int KitchenStoreUnlockTimes;

    public FetchUserStatusCmd()
    {
        SetFetchCmd("fetchuserstatus");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething("Progress", ref Progress);
            ar.DoSomething("UnlockWorld", ref UnlockWorld);
            ar.DoSomething("StarRewardID", ref StarRewardID);
            ar.DoSomething("KitchenUnlockIndex", ref KitchenUnlockIndex);
            ar.DoSomething("KitchenStoreUnlockTimes", ref KitchenStoreUnlockTimes);
        }
    }
}
