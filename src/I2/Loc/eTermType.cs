namespace I2.Loc
{
	/// <summary>
	/// Values run from 0 in declared order, so inserting a type renumbers those after it.
	/// </summary>
	public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Object   // Create New TermType before this value
						}
}
