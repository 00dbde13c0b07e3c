// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEComicData : IGDEData
	{

		private static string idKey = "id";
		private static string levelKey = "level";
		private static string locationKey = "location";
		private static string pathKey = "path";
		private static string can_skipKey = "can_skip";

		#region Define Members
		private int _id;
		private int _level;
		private string _location;
		private string _path;
		private int _can_skip;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEComicData() { _key = string.Empty; }
		public GDEComicData(string key) { _key = key; }
		#endregion // Constructors

		#region Getters and Setters
		public int id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + idKey, _id);
				}
			}
		}

		public int level
		{
			get { return _level; }
			set
			{
				if (_level != value)
				{
					_level = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + levelKey, _level);
				}
			}
		}

		public string location
		{
			get { return _location; }
			set
			{
				if (_location != value)
				{
					_location = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + locationKey, _location);
				}
			}
		}

		public string path
		{
			get { return _path; }
			set
			{
				if (_path != value)
				{
					_path = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + pathKey, _path);
				}
			}
		}

		public int can_skip
		{
			get { return _can_skip; }
			set
			{
				if (_can_skip != value)
				{
					_can_skip = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + can_skipKey, _can_skip);
				}
			}
		}


		#endregion // Getters and Setters


		#region Mutators
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			// Normal Properties
			dict.TryGetInt(idKey, out _id);
			dict.TryGetInt(levelKey, out _level);
			dict.TryGetString(locationKey, out _location);
			dict.TryGetString(pathKey, out _path);
			dict.TryGetInt(can_skipKey, out _can_skip);
			
			// for custom and list types

			// Load Any Saved Data
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Load everything, even those that have not changed.  This way an item with a missing value in the
			// gde_data.json file will still receive a value from the cached/previous data load.  If we don't do this
			// there is a chance that the item will have a value of 0, empty string, empty vector, etc.
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_level = GDEDataManager.GetInt(_key + "_" + levelKey, _level);
			_location = GDEDataManager.GetString(_key + "_" + locationKey, _location);
			_path = GDEDataManager.GetString(_key + "_" + pathKey, _path);
			_can_skip = GDEDataManager.GetInt(_key + "_" + can_skipKey, _can_skip);

			// again, load everything.
		}

		// Resets to the default value
		public void Reset_id()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(idKey, out _id);
		}
		// Resets to the default value
		public void Reset_level()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, levelKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(levelKey, out _level);
		}
		// Resets to the default value
		public void Reset_location()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, locationKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(locationKey, out _location);
		}
		// Resets to the default value
		public void Reset_path()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, pathKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(pathKey, out _path);
		}
		// Resets to the default value
		public void Reset_can_skip()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, can_skipKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(can_skipKey, out _can_skip);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, levelKey);
			GDEDataManager.ResetToDefault(_key, locationKey);
			GDEDataManager.ResetToDefault(_key, pathKey);
			GDEDataManager.ResetToDefault(_key, can_skipKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
