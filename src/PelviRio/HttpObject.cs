using System.Net;

namespace PelviRio
{
	/// <summary>
	/// One request in flight: the command id, the UUID the reply echoes, and the time left before it
	/// times out.
	/// </summary>
	public class HttpObject
	{
		private string m_Id;
		private HttpWebRequest m_Request;
		private float m_Timer;
		private bool m_IsDispose = false;

		public string Id { get { return m_Id; } }
		public string UUID { get; set; }
		public float Timer { get { return m_Timer; } }
		public bool IsDispose { get { return m_IsDispose; } }

		public HttpObject(string id, HttpWebRequest req, float timeout)
		{
			m_Id = id;
			m_Request = req;
			m_Timer = timeout;
		}

		/// <summary>
		/// Counts the time left down by the frame's delta.
		/// </summary>
		public void Update(float deltaTime)
		{
			m_Timer -= deltaTime;
		}

		/// <summary>
		/// Marks the entry done and lets go of its request; the request itself is not aborted.
		/// </summary>
		public void Dispose()
		{
			m_IsDispose = true;
			m_Request = null;
		}
	}
}
