/// <summary>
/// A piece of a multi-cell tile that stands on a board cell of its own, as the parts a balloon
/// adds with AddSubNode do.
/// </summary>
public interface IPuzzleGameObject
{
}
