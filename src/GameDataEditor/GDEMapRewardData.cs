// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEMapRewardData : IGDEData
	{

		private static string idKey = "id";
		private static string descKey = "desc";
		private static string contentKey = "content";
		public List<int> content;
		private static string countKey = "count";
		public List<int> count;

		#region Define Members
		private int _id;
		private string _desc;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEMapRewardData() { _key = string.Empty; }
		public GDEMapRewardData(string key) { _key = key; }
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



		public void Set_content ()
		{
			GDEDataManager.SetIntList(_key + "_" + contentKey, content);
		}

		public void Set_count ()
		{
			GDEDataManager.SetIntList(_key + "_" + countKey, count);
		}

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
			dict.TryGetString(descKey, out _desc);
			
			// for custom and list types

			dict.TryGetIntList(contentKey, out content);
			dict.TryGetIntList(countKey, out count);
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
			_desc = GDEDataManager.GetString(_key + "_" + descKey, _desc);

			// again, load everything.
			content = GDEDataManager.GetIntList(_key + "_" + contentKey, content);
			count = GDEDataManager.GetIntList(_key + "_" + countKey, count);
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
		public void Reset_desc()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, descKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(descKey, out _desc);
		}
		// Resets to the default value
		public void Reset_content()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, contentKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(contentKey, out content);
		}
		// Resets to the default value
		public void Reset_count()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(countKey, out count);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, descKey);
			GDEDataManager.ResetToDefault(_key, contentKey);
			GDEDataManager.ResetToDefault(_key, countKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
