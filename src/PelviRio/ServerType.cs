/*
 * Numbers the server kinds from 0: Game, Rank, Pay and BI.
 */
namespace PelviRio {
	public enum ServerType
	{
		Game = 0,
		Rank = 1,
		Pay = 2,
		BI = 3
	}
}
