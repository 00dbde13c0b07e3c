/*
 * Plain data holder for one ranked user's id, name, icon and score, all set after construction.
 */
using UnityEngine;

public class RankUser {

	public string facebookId;
	public string facebookName;
	public int sunflowerScore;
	public string facebookIcon;

	public RankUser () {
	}
}
