/// <summary>
/// Names where a login is asked for; None is the default value 0.
/// </summary>
public enum FacebookLogInPlace {
	None,
	AskForStamina,
	AskForUnlock,
	SendStamina,
	Share,
	TeamConnect
}
