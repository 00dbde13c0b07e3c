/*
 * Defines constant log category and field names for user and social logs.
 */
using UnityEngine;

public class LogUtility {
	public const string CategoryUser = "UserLog";
	public const string CategorySocial = "SocialLog";
	public const string TitleUid = "user";
	public const string SocialId = "social";
}
