// Stand-in of Easy Save 2: ES2.Exists and ES2.Delete on save files under Application.persistentDataPath.
using System.IO;
using ES2Internal;

public class ES2
{
	/// <summary>
	/// True when the file exists; with "?tag=X" (any case of "tag") only when the file also holds tag X.
	/// </summary>
	public static bool Exists(string path)
	{
		string file;
		string tag;
		ES2File.Split(path, out file, out tag);
		if (!File.Exists(file))
		{
			return false;
		}
		return tag == null || ES2File.Load(file).ContainsKey(tag);
	}

	/// <summary>Deletes the file, or with "?tag=X" only that tag from it.</summary>
	public static void Delete(string path)
	{
		string file;
		string tag;
		ES2File.Split(path, out file, out tag);
		if (tag == null)
		{
			File.Delete(file);
		}
		else if (File.Exists(file))
		{
			var data = ES2File.Load(file);
			if (data.Remove(tag))
			{
				ES2File.Save(file, data);
			}
		}
	}
}
