/*
 * Read-only view of a challenge row: each property returns the matching field of the row last
 * passed to SetData, with EnemyId reading enemy_id and PetId the petId list.
 */
using System.Collections.Generic;
using GameDataEditor;

public class GameDataChallenge : GDEDataWrapper<GDEChallengeData>
{
    public override int Id
    {
        get { return mGDEData.id; }
    }

    public string Name
    {
        get { return mGDEData.name; }
    }

    public int Limit
    {
        get { return mGDEData.limit; }
    }

    public int Promote
    {
        get { return mGDEData.promote; }
    }

    public List<int> PetId
    {
        get { return mGDEData.petId; }
    }

    public int Unlock
    {
        get { return mGDEData.unlock; }
    }

    public int EnemyId
    {
        get { return mGDEData.enemy_id; }
    }
}
