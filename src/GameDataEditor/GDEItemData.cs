// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEItemData : IGDEData
	{

		private static string idKey = "id";
		private static string hiddenKey = "hidden";
		private static string iconKey = "icon";
		private static string typeKey = "type";
		private static string valueKey = "value";
		private static string desc1Key = "desc1";
		private static string rarityKey = "rarity";
		private static string sell_valueKey = "sell_value";
		private static string buy_valueKey = "buy_value";

		#region Define Members
		private int _id;
		private int _hidden;
		private string _icon;
		private int _type;
		private int _value;
		private string _desc1;
		private int _rarity;
		private int _sell_value;
		private int _buy_value;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEItemData() { _key = string.Empty; }
		public GDEItemData(string key) { _key = key; }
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

		public int hidden
		{
			get { return _hidden; }
			set
			{
				if (_hidden != value)
				{
					_hidden = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + hiddenKey, _hidden);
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

		public int type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + typeKey, _type);
				}
			}
		}

		public int value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + valueKey, _value);
				}
			}
		}

		public string desc1
		{
			get { return _desc1; }
			set
			{
				if (_desc1 != value)
				{
					_desc1 = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + desc1Key, _desc1);
				}
			}
		}

		public int rarity
		{
			get { return _rarity; }
			set
			{
				if (_rarity != value)
				{
					_rarity = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + rarityKey, _rarity);
				}
			}
		}

		public int sell_value
		{
			get { return _sell_value; }
			set
			{
				if (_sell_value != value)
				{
					_sell_value = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + sell_valueKey, _sell_value);
				}
			}
		}

		public int buy_value
		{
			get { return _buy_value; }
			set
			{
				if (_buy_value != value)
				{
					_buy_value = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + buy_valueKey, _buy_value);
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
			dict.TryGetInt(hiddenKey, out _hidden);
			dict.TryGetString(iconKey, out _icon);
			dict.TryGetInt(typeKey, out _type);
			dict.TryGetInt(valueKey, out _value);
			dict.TryGetString(desc1Key, out _desc1);
			dict.TryGetInt(rarityKey, out _rarity);
			dict.TryGetInt(sell_valueKey, out _sell_value);
			dict.TryGetInt(buy_valueKey, out _buy_value);
			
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
			_hidden = GDEDataManager.GetInt(_key + "_" + hiddenKey, _hidden);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
			_type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
			_value = GDEDataManager.GetInt(_key + "_" + valueKey, _value);
			_desc1 = GDEDataManager.GetString(_key + "_" + desc1Key, _desc1);
			_rarity = GDEDataManager.GetInt(_key + "_" + rarityKey, _rarity);
			_sell_value = GDEDataManager.GetInt(_key + "_" + sell_valueKey, _sell_value);
			_buy_value = GDEDataManager.GetInt(_key + "_" + buy_valueKey, _buy_value);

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
		public void Reset_hidden()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, hiddenKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(hiddenKey, out _hidden);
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
		public void Reset_type()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, typeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(typeKey, out _type);
		}
		// Resets to the default value
		public void Reset_value()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, valueKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(valueKey, out _value);
		}
		// Resets to the default value
		public void Reset_desc1()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, desc1Key);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(desc1Key, out _desc1);
		}
		// Resets to the default value
		public void Reset_rarity()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, rarityKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(rarityKey, out _rarity);
		}
		// Resets to the default value
		public void Reset_sell_value()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, sell_valueKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(sell_valueKey, out _sell_value);
		}
		// Resets to the default value
		public void Reset_buy_value()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, buy_valueKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(buy_valueKey, out _buy_value);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, hiddenKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			GDEDataManager.ResetToDefault(_key, typeKey);
			GDEDataManager.ResetToDefault(_key, valueKey);
			GDEDataManager.ResetToDefault(_key, desc1Key);
			GDEDataManager.ResetToDefault(_key, rarityKey);
			GDEDataManager.ResetToDefault(_key, sell_valueKey);
			GDEDataManager.ResetToDefault(_key, buy_valueKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
