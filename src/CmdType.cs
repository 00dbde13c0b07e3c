/// <summary>
/// Enumerates command kinds. None is -1, so FetchUDID is 0 and each later member counts up by one.
/// That makes Count 34, the number of members between None and Count.
/// </summary>
public enum CmdType
{
	None = -1, 
	
	FetchUDID,
	FetchDID,
	FetchUserInfo,
	FetchServerTime,
	ChangePortrait,
	ChangeName,
	LinkToSocial,
	LinkFromSocial,
	
	UploadData,
	FetchData,
	
	AddFriend,
	ConfirmAddFriend,
	DelFriend,
	FetchFriends,
	FetchRecommendFriends,
	FetchSocialInfos,
	DelSocialInfos,
	
	RequestStamina,
	ConfirmRequestStamina,
	
	FetchNotice,
	
	UnlockLevel,
	ConfirmUnlockLevel,
	
	UpdateScore,
	FetchFriendsScore,
	FetchRank,
	
	PurchaseItem,
	
	FB_GetProfilePic,
	FB_ShareApp,
	FB_InviteFriends,
	FB_SendGainStamina,
	FB_SendUnlockLevel,
	
	AddFacebookFriend,
	
	IgnoreRequestStamina,
	
	FetchUserDetails,
	
	Count
}
