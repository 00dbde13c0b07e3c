/// <summary>
/// Persists one language string per user under the Lang tag and falls back to "English" both on
/// Reset and when the tag is absent; the Lang setter does not call Save.
/// </summary>
public class UserProfiles : UserData
{
    string mLang = "English";
    string mLangName = "Lang";
    public static string SaveName = "UserProfiles";
    public UserProfiles(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mLangName))
        {
            mLang = reader.Read<string>(TagWithId(mLangName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write<string>(mLang, TagWithId(mLangName));
    }
    protected override string GetFileName()
    {
        return SaveName;
    }
    public override void Reset()
    {
        base.Reset();
        mLang = "English";
    }
    public string Lang { get { return mLang; } set { mLang = value; } }
}
