// Stand-in of the TinyPNG plug-in's worker: the compression web service can't be reached here, so it hands
// back the image file's own bytes, uncompressed, and reports as the plug-in does.
using System.IO;
using UnityEngine;

namespace BrainBit.TinyPNG
{
	public class TinyPngThread : MonoBehaviour
	{
		public event TinyPNGThreadCallback ProcessData;
		public event TinyPNGThreadCallback Finish;

		public string Name { get; set; }

		public bool Logging { get; set; }

		public byte[] ResultBytes { get; private set; } = new byte[0];

		public void Compress(string apiKey, string path)
		{
			ResultBytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			if (Logging)
				Debug.Log(Name + ": " + path + " not compressed, " + ResultBytes.Length + " bytes");
			ProcessData?.Invoke(this);
			Finish?.Invoke(this);
		}
	}
}
