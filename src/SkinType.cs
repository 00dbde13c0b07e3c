/// <summary>
/// Skin (character) ids given by packs.
/// </summary>
public enum SkinType
{
    StarterPack = 2,
}
