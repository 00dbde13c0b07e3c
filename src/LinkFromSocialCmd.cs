/*
 * Fetch command "linkfromsocial". It sends SocialType and SocialId with the base UDID, and on
 * receipt it overwrites the inherited UDID with the one in the reply.
 */
using PelviRio;
public class LinkFromSocialCmd : FetchCmd
{
    public string SocialType;
    public string SocialId;

    public LinkFromSocialCmd()
    {
        SetFetchCmd("linkfromsocial");
    }

    /// <summary>
    /// 分岐
    /// </summary>
    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("SocialType", ref SocialType);
            ar.DoSomething("SocialId", ref SocialId);
        }
        else if(ar.IsReceiving())
        {
            ar.DoSomething("UDID", ref UDID);
        }
    }
}
