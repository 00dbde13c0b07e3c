using System.Collections.Generic;
using UnityEngine;

namespace PelviRio
{
	/// <summary>
	/// The extension forms of the UI and transform helpers, and of dictionary merging.
	/// </summary>
	public static class ExtensionMethods
	{
		public static void SetText(this Transform t, string text)
		{
			UIUtility.SetText(t, text);
		}

		public static void SetText(this Transform t, int number)
		{
			UIUtility.SetText(t, number);
		}

		public static string GetFractionText(this int a, int b)
		{
			return UIUtility.GetFractionText(a, b);
		}

		public static void KillChildren(this Transform parent)
		{
			TransformUtility.KillChildren(parent);
		}

		/// <summary>
		/// Copies every key and value of the other dictionary in, replacing values under the same key.
		/// </summary>
		public static void AddAllKVPFrom(this Dictionary<string, object> target, Dictionary<string, object> other)
		{
			foreach (KeyValuePair<string, object> kvp in other)
				target[kvp.Key] = kvp.Value;
		}
	}
}

namespace PelviRio.Extensions
{
}
