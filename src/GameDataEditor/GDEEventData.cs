// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEEventData : IGDEData
	{

		private static string idKey = "id";
		private static string flowerKey = "flower";
		private static string rewardKey = "reward";
		public List<int> reward;
		private static string countKey = "count";
		public List<int> count;

		#region Define Members
		private int _id;
		private int _flower;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEEventData() { _key = string.Empty; }
		public GDEEventData(string key) { _key = key; }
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

		public int flower
		{
			get { return _flower; }
			set
			{
				if (_flower != value)
				{
					_flower = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + flowerKey, _flower);
				}
			}
		}


		#endregion // Getters and Setters



		public void Set_reward ()
		{
			GDEDataManager.SetIntList(_key + "_" + rewardKey, reward);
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
			dict.TryGetInt(flowerKey, out _flower);
			
			// for custom and list types

			dict.TryGetIntList(rewardKey, out reward);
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
			_flower = GDEDataManager.GetInt(_key + "_" + flowerKey, _flower);

			// again, load everything.
			reward = GDEDataManager.GetIntList(_key + "_" + rewardKey, reward);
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
		public void Reset_flower()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, flowerKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(flowerKey, out _flower);
		}
		// Resets to the default value
		public void Reset_reward()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, rewardKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(rewardKey, out reward);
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
			GDEDataManager.ResetToDefault(_key, rewardKey);
			GDEDataManager.ResetToDefault(_key, countKey);
			GDEDataManager.ResetToDefault(_key, flowerKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
