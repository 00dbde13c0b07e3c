/// <summary>
/// Names what a share is about; None, at value 0, is the default.
/// </summary>
public enum FacebookShareMode
{
	None, 
	PassLevel,
	PassFriend,
	GetCharacter
}
