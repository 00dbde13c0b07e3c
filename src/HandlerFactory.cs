/*
 * Builds the registry that routes network replies. The constructor hands the protocol factory to
 * HandlerFactoryBase and then registers one new instance of each handler class. Each handler
 * exposes a shared static command through GetProtocolMessage. In Execute, each handler reads the
 * reply into a separate new command, so handling a reply does not touch that registered message.
 */
using UnityEngine;
using PelviRio;

/// <summary>
/// Passes the protocol factory to the base class and registers every command handler, so that a
/// reply finds its handler and a fresh message by its command id.
/// </summary>
public class HandlerFactory : HandlerFactoryBase
{
	/// <summary>
	/// The base constructor runs first with the factory, so RegisterHandler is only called after
	/// the base has been set up.
	/// </summary>
	public HandlerFactory(ProtocolFactoryBase factory) : base(factory)
	{
		// The list is kept in alphabetical order of class name.
		RegisterHandler(new AddFacebookFriendHandler());
		RegisterHandler(new AddFriendHandler());
		RegisterHandler(new ChangeNameHandler());
		// ChangePortraitHandler ends its pending NetworkHost call on every reply, while
		// UploadAllUserDatasHandler below does so only on success.
		RegisterHandler(new ChangePortraitHandler());
		RegisterHandler(new ConfirmAddFriendsHandler());
		RegisterHandler(new ConfirmRequestStaminaHandler());
		RegisterHandler(new ConfirmUnlockLevelHandler());
		RegisterHandler(new DelFriendHandler());
		RegisterHandler(new DelSocialInfosHandler());
		RegisterHandler(new FetchAllUserDatasHandler());
		RegisterHandler(new FetchDIDHandler());
		RegisterHandler(new FetchFriendsHandler());
		RegisterHandler(new FetchFriendsScoreHandler());
		RegisterHandler(new FetchKitchenStoreUnlockTimesHandler());
		RegisterHandler(new FetchKitchenUnlockIndexHandler());
		RegisterHandler(new FetchMainLevleHandler());
		RegisterHandler(new FetchNoticeHandler());
		RegisterHandler(new FetchRankHandler());
		RegisterHandler(new FetchRecommendFriendsHandler());
		RegisterHandler(new FetchServerTimeHandler());
		RegisterHandler(new FetchSocialInfosHandler());
		RegisterHandler(new FetchStarRewardIDHandler());
		RegisterHandler(new FetchUDIDHandler());
		RegisterHandler(new FetchUnlockWorldHandler());
		RegisterHandler(new FetchUserDetailsHandler());
		RegisterHandler(new FetchUserInfoHandler());
		RegisterHandler(new FetchUserStatusHandler());
		RegisterHandler(new IgnoreRequestStaminaHandler());
		RegisterHandler(new LinkFromSocialHandler());
		RegisterHandler(new LinkToSocialHandler());
		RegisterHandler(new PurchaseItemHandler());
		RegisterHandler(new RequestStaminaHandler());
		RegisterHandler(new UnlockLevelHandler());
		RegisterHandler(new UpdateScoreHandler());
		// The Upload handlers from here on log through HandlerLog.ShowUploadExecuteLog. Only
		// UploadAllUserDatasHandler does anything more.
		RegisterHandler(new UploadAllUserDatasHandler());
		RegisterHandler(new UploadCookingBeginsHandler());
		RegisterHandler(new UploadKitchenStoreUnlockTimesHandler());
		RegisterHandler(new UploadKitchenUnlockIndexHandler());
		RegisterHandler(new UploadMainLevleHandler());
		RegisterHandler(new UploadReadyFoodHandler());
		RegisterHandler(new UploadRecipeIdsHandler());
		RegisterHandler(new UploadStarRewardIDHandler());
		RegisterHandler(new UploadUnlockWorldHandler());
		RegisterHandler(new UploadUserAllyExpsHandler());
		RegisterHandler(new UploadUserAllyHandler());
		RegisterHandler(new UploadUserAllySkillIndexesHandler());
		RegisterHandler(new UploadUserChapterStarRewardHandler());
		RegisterHandler(new UploadUserItemsHandler());
		RegisterHandler(new UploadUserKitchenHandler());
		RegisterHandler(new UploadUserLevelDataHandler());
		RegisterHandler(new UploadUserLevelStarNumsHandler());
		RegisterHandler(new UploadUserRecipeHandler());
		RegisterHandler(new UploadUserStatusHandler());
	}
}
