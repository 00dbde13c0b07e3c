using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One member row of the team panel: rank, name, stars, lives given to teammates, and marks for
/// the leader and for the player's own row.
/// </summary>
public class UITeamCell : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text starText;
    public Text lifeText;
    public GameObject leaderMark;
    public GameObject selfMark;

    private int rank;
    private TeamMember teamMember;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// rank is 1-based; self tells whether the player leads this team, which the row does not show.
    /// </summary>
    public void UpdateCell(int rank, bool self, TeamMember member)
    {
        this.rank = rank;
        teamMember = member;
        Refresh();
    }

    /// <summary>
    /// Redraws from the member, whose star and life counts may have changed since UpdateCell.
    /// </summary>
    public void Refresh()
    {
        rankText.text = rank.ToString();
        nameText.text = teamMember.playerName;
        starText.text = teamMember.star.ToString();
        lifeText.text = teamMember.life.ToString();
        leaderMark.SetActive(teamMember.bLeader);
        selfMark.SetActive(teamMember.playerId == UserStatusManager.Instance.GetCurrentUserFBId());
    }
}
