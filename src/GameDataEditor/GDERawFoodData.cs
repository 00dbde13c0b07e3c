// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	/// <summary>
	/// Persisted record for one raw food entry. Every stored value is addressed by the entry key
	/// joined to a field key, e.g. entry key "k1" gives "k1_coins".
	/// </summary>
	public class GDERawFoodData : IGDEData
	{

		/// <summary>
		/// Field names shared by the data dictionary, the saved-data lookups and the reset calls.
		/// Renaming one changes which stored value the field reads and writes.
		/// </summary>
		private static string idKey = "id";
		private static string unlock_levelKey = "unlock_level";
		private static string creation_timeKey = "creation_time";
		private static string t_countKey = "t_count";
		private static string coinsKey = "coins";
		private static string powerKey = "power";
		private static string nameKey = "name";

		#region Define Members
		private int _id;
		private int _unlock_level;
		private int _creation_time;
		private int _t_count;
		private int _coins;
		private int _power;
		private string _name;
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDERawFoodData() { _key = string.Empty; }
		public GDERawFoodData(string key) { _key = key; }
		#endregion // Constructors

		#region Getters and Setters
		public int id
		{
			get { return _id; }
			// Writes to local storage only when the value actually changes, so assigning the
			// current value costs nothing and stores nothing.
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

		public int unlock_level
		{
			get { return _unlock_level; }
			set
			{
				if (_unlock_level != value)
				{
					_unlock_level = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + unlock_levelKey, _unlock_level);
				}
			}
		}

		public int creation_time
		{
			get { return _creation_time; }
			set
			{
				if (_creation_time != value)
				{
					_creation_time = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + creation_timeKey, _creation_time);
				}
			}
		}

		public int t_count
		{
			get { return _t_count; }
			set
			{
				if (_t_count != value)
				{
					_t_count = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + t_countKey, _t_count);
				}
			}
		}

		public int coins
		{
			get { return _coins; }
			set
			{
				if (_coins != value)
				{
					_coins = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + coinsKey, _coins);
				}
			}
		}

		public int power
		{
			get { return _power; }
			set
			{
				if (_power != value)
				{
					_power = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + powerKey, _power);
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

		#endregion // Getters and Setters

		#region Mutators
		/// <summary>
		/// Defaults come from the dictionary first, then any saved values override them. A null
		/// dictionary skips straight to saved data, so fields keep whatever they held before.
		/// </summary>
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				// Also records the key first, so later setters write under this entry even when no
				// defaults were supplied.
				LoadFromSavedData(dataKey);
				return;
			}

			// Normal Properties
			dict.TryGetInt(idKey, out _id);
			dict.TryGetInt(unlock_levelKey, out _unlock_level);
			dict.TryGetInt(creation_timeKey, out _creation_time);
			dict.TryGetInt(t_countKey, out _t_count);
			dict.TryGetInt(coinsKey, out _coins);
			dict.TryGetInt(powerKey, out _power);
			dict.TryGetString(nameKey, out _name);

			// Load Any Saved Data
			LoadFromSavedData(dataKey);
		}

		/// <summary>
		/// Each field's current value is passed as the fallback. Saved data therefore wins when
		/// present, and the earlier value is kept otherwise.
		/// </summary>
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Load everything, even those that have not changed.  This way an item with a missing value in the
			// gde_data.json file will still receive a value from the cached/previous data load.  If we don't do this
				// there is a chance that the item will have a value of 0, empty string, empty vector, etc.
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_unlock_level = GDEDataManager.GetInt(_key + "_" + unlock_levelKey, _unlock_level);
			_creation_time = GDEDataManager.GetInt(_key + "_" + creation_timeKey, _creation_time);
			_t_count = GDEDataManager.GetInt(_key + "_" + t_countKey, _t_count);
			_coins = GDEDataManager.GetInt(_key + "_" + coinsKey, _coins);
			_power = GDEDataManager.GetInt(_key + "_" + powerKey, _power);
			_name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
		}

		// Resets to the default value
		public void Reset_id() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			// Reads the whole entry back after the reset, so the field matches what storage now
			// holds rather than the stale in-memory value.
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(idKey, out _id);
        }
		// Resets to the default value
		public void Reset_unlock_level() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, unlock_levelKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(unlock_levelKey, out _unlock_level);
        }
		// Resets to the default value
		public void Reset_creation_time() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, creation_timeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(creation_timeKey, out _creation_time);
        }
		// Resets to the default value
		public void Reset_t_count() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, t_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(t_countKey, out _t_count);
        }
		// Resets to the default value
		public void Reset_coins() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, coinsKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(coinsKey, out _coins);
        }
		// Resets to the default value
		public void Reset_power() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, powerKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(powerKey, out _power);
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


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			// Order does not matter here. Each call resets only its own field, and every field is
			// reloaded together below.
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, unlock_levelKey);
			GDEDataManager.ResetToDefault(_key, creation_timeKey);
			GDEDataManager.ResetToDefault(_key, t_countKey);
			GDEDataManager.ResetToDefault(_key, coinsKey);
			GDEDataManager.ResetToDefault(_key, powerKey);

			Dictionary<string, object> dict;
			// Reloading through LoadFromDict also runs LoadFromSavedData, so any value still held
			// in saved data is applied on top of the defaults.
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
