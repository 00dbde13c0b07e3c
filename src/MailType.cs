/// <summary>
/// Kinds of mail: stamina and level-unlock requests, each with a result kind.
/// </summary>
public enum MailType
{
	RequestStamina, StaminaResult, RequestUnlockLevel, UnlockResult
}
