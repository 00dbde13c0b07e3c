// Stand-in of Unity's device services: SystemInfo of this machine, Input with nothing pressed (taps come through
// EventSystems), GUILayout, the Profiler's memory figures from the .NET GC, and a Java bridge that answers defaults.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		static readonly object idLock = new object();

		public static string deviceModel
		{
			get { return "Desktop (" + RuntimeInformation.OSArchitecture + ")"; }
		}

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		/// <summary>Megabytes of memory available to the process.</summary>
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		/// <summary>A random id made once and kept in the file "device_id" under Application.persistentDataPath.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				lock (idLock)
				{
					if (File.Exists(file))
					{
						string id = File.ReadAllText(file).Trim();
						if (id.Length > 0)
							return id;
					}
					string made = Guid.NewGuid().ToString("N");
					File.WriteAllText(file, made);
					return made;
				}
			}
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }
	}

	/// <summary>Nothing is ever pressed or touched: the player sends taps through the EventSystems handlers.</summary>
	public class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		public static int touchCount
		{
			get { return 0; }
		}
	}

	public sealed class GUILayoutOption
	{
	}

	/// <summary>Immediate-mode GUI: nothing is drawn, so no button is ever clicked.</summary>
	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}
	}

	/// <summary>The device's Java bridge: no Java runs here, so every call answers the type's default.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

namespace UnityEngine.Profiling
{
	/// <summary>Memory figures in bytes, read from the .NET garbage collector (heap and committed sizes are known after a collection).</summary>
	public sealed class Profiler
	{
		public static long GetMonoHeapSize()
		{
			return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false));
		}

		public static long GetMonoUsedSize()
		{
			return GC.GetTotalMemory(false);
		}

		public static long GetTotalAllocatedMemory()
		{
			return GC.GetTotalMemory(false);
		}

		public static long GetTotalReservedMemory()
		{
			return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
		}
	}
}
