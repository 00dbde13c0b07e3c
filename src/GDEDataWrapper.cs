/*
 * Holds one typed data row set through SetData; Id returns -1 unless a subclass overrides it.
 */
using GameDataEditor;

public abstract class GDEDataWrapper<T> : GameDataManager.IDataWrapper where T : IGDEData
{
    protected T mGDEData;

    public virtual void SetData(T data)
    {
        mGDEData = data;
    }

    public virtual int Id
    {
        get { return -1; }
    }
}
