/*
 * Upload command "linktosocial" that sends SocialType and SocialId after the base class fields
 * when the archive is sending.
 */
using PelviRio;

public class LinkToSocialCmd : UploadCmd
{
    public string SocialType;
    public string SocialId;
    public LinkToSocialCmd()
    {
        SetUploadCmd("linktosocial", false);
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("SocialType", ref SocialType);
            ar.DoSomething("SocialId", ref SocialId);
        }
    }
}
