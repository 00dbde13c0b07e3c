/// <summary>
/// Saved user data for allies under the file name UserAlly; Read and Write are empty, so the
/// loading and saving done by UserData touch the file but store no fields.
/// </summary>
public class UserAlly : UserData
{
    #region Member

    public static string SaveName = "UserAlly";

    #endregion

    #region Public Method

    public UserAlly(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
    }

    public override void Write(ES2Writer writer)
    {
    }

    /// <summary>
    /// 给data初始化
    /// </summary>
    public override void Reset()
    {
        base.Reset();
    }
    #endregion

    #region Properties

    protected override string GetFileName()
    {
        return SaveName;
    }

    #endregion
}
