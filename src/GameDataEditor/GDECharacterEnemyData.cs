// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDECharacterEnemyData : IGDEData
	{

		private static string idKey = "id";
		private static string nameKey = "name";
		private static string infoKey = "info";
		private static string iconKey = "icon";
		private static string skill_idKey = "skill_id";
		private static string start_cdKey = "start_cd";
		private static string cdKey = "cd";

		#region Define Members
		private int _id;
		private string _name;
		private string _info;
		private string _icon;
		private int _skill_id;
		private int _start_cd;
		private int _cd;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDECharacterEnemyData() { _key = string.Empty; }
		public GDECharacterEnemyData(string key) { _key = key; }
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

		public string name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + nameKey, _name);
				}
			}
		}

		public string info
		{
			get { return _info; }
			set
			{
				if (_info != value)
				{
					_info = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + infoKey, _info);
				}
			}
		}

		public string icon
		{
			get { return _icon; }
			set
			{
				if (_icon != value)
				{
					_icon = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + iconKey, _icon);
				}
			}
		}

		public int skill_id
		{
			get { return _skill_id; }
			set
			{
				if (_skill_id != value)
				{
					_skill_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + skill_idKey, _skill_id);
				}
			}
		}

		public int start_cd
		{
			get { return _start_cd; }
			set
			{
				if (_start_cd != value)
				{
					_start_cd = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + start_cdKey, _start_cd);
				}
			}
		}

		public int cd
		{
			get { return _cd; }
			set
			{
				if (_cd != value)
				{
					_cd = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + cdKey, _cd);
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
			dict.TryGetString(nameKey, out _name);
			dict.TryGetString(infoKey, out _info);
			dict.TryGetString(iconKey, out _icon);
			dict.TryGetInt(skill_idKey, out _skill_id);
			dict.TryGetInt(start_cdKey, out _start_cd);
			dict.TryGetInt(cdKey, out _cd);
			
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
			_name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
			_info = GDEDataManager.GetString(_key + "_" + infoKey, _info);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
			_skill_id = GDEDataManager.GetInt(_key + "_" + skill_idKey, _skill_id);
			_start_cd = GDEDataManager.GetInt(_key + "_" + start_cdKey, _start_cd);
			_cd = GDEDataManager.GetInt(_key + "_" + cdKey, _cd);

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
		public void Reset_name()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, nameKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(nameKey, out _name);
		}
		// Resets to the default value
		public void Reset_info()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, infoKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(infoKey, out _info);
		}
		// Resets to the default value
		public void Reset_icon()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, iconKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(iconKey, out _icon);
		}
		// Resets to the default value
		public void Reset_skill_id()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, skill_idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(skill_idKey, out _skill_id);
		}
		// Resets to the default value
		public void Reset_start_cd()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, start_cdKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(start_cdKey, out _start_cd);
		}
		// Resets to the default value
		public void Reset_cd()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, cdKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(cdKey, out _cd);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, infoKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			GDEDataManager.ResetToDefault(_key, skill_idKey);
			GDEDataManager.ResetToDefault(_key, start_cdKey);
			GDEDataManager.ResetToDefault(_key, cdKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
