// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEFoodRecipeData : IGDEData
	{

		private static string idKey = "id";
		private static string nameKey = "name";
		private static string source1Key = "source1";
		private static string s_count1Key = "s_count1";
		private static string t_countKey = "t_count";
		private static string cost_timeKey = "cost_time";
		private static string priceKey = "price";
		private static string pay_itemKey = "pay_item";
		private static string main_levelKey = "main_level";

		#region Define Members
		private int _id;
		private string _name;
		private int _source1;
		private int _s_count1;
		private int _t_count;
		private int _cost_time;
		private int _price;
		private int _pay_item;
		private int _main_level;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEFoodRecipeData() { _key = string.Empty; }
		public GDEFoodRecipeData(string key) { _key = key; }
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

		public int source1
		{
			get { return _source1; }
			set
			{
				if (_source1 != value)
				{
					_source1 = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + source1Key, _source1);
				}
			}
		}

		public int s_count1
		{
			get { return _s_count1; }
			set
			{
				if (_s_count1 != value)
				{
					_s_count1 = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + s_count1Key, _s_count1);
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

		public int cost_time
		{
			get { return _cost_time; }
			set
			{
				if (_cost_time != value)
				{
					_cost_time = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + cost_timeKey, _cost_time);
				}
			}
		}

		public int price
		{
			get { return _price; }
			set
			{
				if (_price != value)
				{
					_price = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + priceKey, _price);
				}
			}
		}

		public int pay_item
		{
			get { return _pay_item; }
			set
			{
				if (_pay_item != value)
				{
					_pay_item = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + pay_itemKey, _pay_item);
				}
			}
		}

		public int main_level
		{
			get { return _main_level; }
			set
			{
				if (_main_level != value)
				{
					_main_level = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + main_levelKey, _main_level);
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
			dict.TryGetInt(source1Key, out _source1);
			dict.TryGetInt(s_count1Key, out _s_count1);
			dict.TryGetInt(t_countKey, out _t_count);
			dict.TryGetInt(cost_timeKey, out _cost_time);
			dict.TryGetInt(priceKey, out _price);
			dict.TryGetInt(pay_itemKey, out _pay_item);
			dict.TryGetInt(main_levelKey, out _main_level);
			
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
			_source1 = GDEDataManager.GetInt(_key + "_" + source1Key, _source1);
			_s_count1 = GDEDataManager.GetInt(_key + "_" + s_count1Key, _s_count1);
			_t_count = GDEDataManager.GetInt(_key + "_" + t_countKey, _t_count);
			_cost_time = GDEDataManager.GetInt(_key + "_" + cost_timeKey, _cost_time);
			_price = GDEDataManager.GetInt(_key + "_" + priceKey, _price);
			_pay_item = GDEDataManager.GetInt(_key + "_" + pay_itemKey, _pay_item);
			_main_level = GDEDataManager.GetInt(_key + "_" + main_levelKey, _main_level);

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
		public void Reset_source1()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, source1Key);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(source1Key, out _source1);
		}
		// Resets to the default value
		public void Reset_s_count1()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, s_count1Key);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(s_count1Key, out _s_count1);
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
		public void Reset_cost_time()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, cost_timeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(cost_timeKey, out _cost_time);
		}
		// Resets to the default value
		public void Reset_price()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, priceKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(priceKey, out _price);
		}
		// Resets to the default value
		public void Reset_pay_item()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, pay_itemKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(pay_itemKey, out _pay_item);
		}
		// Resets to the default value
		public void Reset_main_level()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, main_levelKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(main_levelKey, out _main_level);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, source1Key);
			GDEDataManager.ResetToDefault(_key, s_count1Key);
			GDEDataManager.ResetToDefault(_key, t_countKey);
			GDEDataManager.ResetToDefault(_key, cost_timeKey);
			GDEDataManager.ResetToDefault(_key, priceKey);
			GDEDataManager.ResetToDefault(_key, pay_itemKey);
			GDEDataManager.ResetToDefault(_key, main_levelKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
