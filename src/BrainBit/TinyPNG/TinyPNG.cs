using UnityEngine;

namespace BrainBit.TinyPNG
{
	/// <summary>
	/// TinyPNG API sending main scheduler.
	/// </summary>
	public delegate void TinyPNGCallback();
	
	/// <summary>
	/// TinyPNG API sending thread specific scheduler.
	/// </summary>
	public delegate void TinyPNGThreadCallback(TinyPngThread thread);
}
