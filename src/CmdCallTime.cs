/// <summary>
/// Pairs a tick count with a flag telling whether a call is in progress.
/// </summary>
public struct CmdCallTime {
	public long callTicks;
	public bool isCalling;
}
