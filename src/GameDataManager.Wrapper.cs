public partial class GameDataManager
{
	/// <summary>
	/// A data row's wrapper, as GameDataMap keeps it by id.
	/// </summary>
	public interface IDataWrapper
	{
	}
}
