// Stand-in of the "Logs Viewer" Reporter: holds its settings (show, size, UserData); no log window is drawn.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public bool show;
	public Vector2 size = new Vector2(32, 32);
	public string UserData = "";

	/// <summary>One logged message as the viewer would list it.</summary>
	public class Log
	{
		public string condition;
		public string stacktrace;
	}
}
