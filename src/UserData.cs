/// <summary>
/// Base for per-user saved data stored through ES2. The id constructor stores the user id, then
/// runs Reset, Load and Save, so a subclass's overrides run before its own constructor body. Load
/// first creates an empty file when none exists, then hands a reader to Read; Save hands a writer
/// to Write and then saves it. By default tags get an underscore and the user id appended, and
/// TagExists checks the path file?Tag=tag_id.
/// </summary>
public abstract class UserData
{
    protected int mUserId;
    public abstract void Write(ES2Writer writer);
    public abstract void Read(ES2Reader reader);
    protected abstract string GetFileName();
    
    /// <summary>
    /// 基本用户数据，没有user Id做标志
    /// </summary>
    protected UserData()
    { }

    protected UserData(int uid)
    {
        mUserId = uid;
        
        Reset();
        Load();
        Save();
    }

    protected virtual string TagWithId(string tag)
    {
        return tag + "_" + mUserId;        
    }

    public virtual void Save()
    {
        using (var cWriter = ES2Writer.Create(GetFileName()))
        {
            Write(cWriter);
            cWriter.Save();
        }
    }
    
    public virtual void Load()
    {
        string fileName = GetFileName();
        if (!ES2.Exists(fileName))
        {            
            using (var cWriter = ES2Writer.Create(GetFileName()))
            {
                cWriter.Save();
            }
        }

        using (var cReader = ES2Reader.Create(GetFileName()))
        {
            Read(cReader);
        }
    }
    
    /// <summary>
    /// 给data初始化
    /// </summary>
    public virtual void Reset()
    {
    }

    public virtual bool TagExists(string fieldName)
    {
        return ES2.Exists(GetFileName() + "?Tag=" + TagWithId(fieldName));
    }
}
