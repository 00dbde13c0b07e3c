// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	/// <summary>
	/// Persisted record for one skill: an id plus name and description text, each stored under the
	/// entry key joined to its field name.
	/// </summary>
	public class GDESkillBaseData : IGDEData
	{

		private static string idKey = "id";
		private static string nameKey = "name";
		private static string descKey = "desc";

		#region Define Members
		private int _id;
		private string _name;
		private string _desc;
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDESkillBaseData() { _key = string.Empty; }
		public GDESkillBaseData(string key) { _key = key; }
		#endregion // Constructors

		#region Getters and Setters
		public int id
		{
			get { return _id; }
			set
			{
				// Saves only when the value changes, under the entry key plus "_id".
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

		public string desc
		{
			get { return _desc; }
			set
			{
				if (_desc != value)
				{
					_desc = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + descKey, _desc);
				}
			}
		}

		#endregion // Getters and Setters

		#region Mutators
		/// <summary>
		/// Dictionary values are applied first and saved data overrides them. A null dictionary
		/// leaves the current fields as the only fallbacks.
		/// </summary>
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
			dict.TryGetString(descKey, out _desc);

			// Load Any Saved Data
			LoadFromSavedData(dataKey);
		}

		/// <summary>
		/// The current field value is the fallback for each lookup, so call this after defaults are
		/// in place.
		/// </summary>
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Load everything, even those that have not changed.  This way an item with a missing value in the
			// gde_data.json file will still receive a value from the cached/previous data load.  If we don't do this
				// there is a chance that the item will have a value of 0, empty string, empty vector, etc.
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
			_desc = GDEDataManager.GetString(_key + "_" + descKey, _desc);
		}

		// Resets to the default value
		public void Reset_id() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			// Syncs the field with storage after the reset, so later reads don't return the old
			// value.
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
		public void Reset_desc() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, descKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(descKey, out _desc);
        }


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			// Each field must be reset here before the reload below, or its saved value would
			// override the default again.
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, descKey);

			Dictionary<string, object> dict;
			// Goes through LoadFromDict, so saved data is reapplied after the defaults.
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
