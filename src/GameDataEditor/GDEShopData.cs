// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	/// <summary>
	/// Persisted record for one shop offer. Scalar fields save themselves when set. The two int
	/// lists are public fields and are saved only on request.
	/// </summary>
	public class GDEShopData : IGDEData
	{

		/// <summary>
		/// Field names shared by the data dictionary, saved-data lookups and resets. Stored values
		/// live under the entry key, "_", and this name.
		/// </summary>
		private static string idKey = "id";
		private static string typeKey = "type";
		private static string add_on_countKey = "add_on_count";
		private static string cost_idKey = "cost_id";
		private static string cost_countKey = "cost_count";
		private static string discountKey = "discount";
		private static string limiteKey = "limite";
		private static string nameKey = "name";
		private static string IconKey = "Icon";
		private static string bg_picKey = "bg_pic";
		private static string left_tip_picKey = "left_tip_pic";
		private static string right_tip_picKey = "right_tip_pic";
		private static string item_idKey = "item_id";
		/// <summary>
		/// Changing this list's contents in place is not persisted. Call Set_item_id afterwards, or
		/// the change is lost on the next load.
		/// </summary>
		public List<int> item_id;
		private static string item_countKey = "item_count";
		/// <summary>
		/// Same rule as item_id: edits stay in memory until Set_item_count is called.
		/// </summary>
		public List<int> item_count;

		#region Define Members
		private int _id;
		private int _type;
		private int _add_on_count;
		private int _cost_id;
		private int _cost_count;
		private int _discount;
		private int _limite;
		private string _name;
		private string _Icon;
		private string _bg_pic;
		private string _left_tip_pic;
		private string _right_tip_pic;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEShopData() { _key = string.Empty; }
		public GDEShopData(string key) { _key = key; }
		#endregion // Constructors

		#region Getters and Setters
		public int id
		{
			get { return _id; }
			set
			{
				// Storage is written only on a real change, so repeated assignment of the same
				// value is free.
				if (_id != value)
				{
					_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + idKey, _id);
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

		public int add_on_count
		{
			get { return _add_on_count; }
			set
			{
				if (_add_on_count != value)
				{
					_add_on_count = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + add_on_countKey, _add_on_count);
				}
			}
		}

		public int cost_id
		{
			get { return _cost_id; }
			set
			{
				if (_cost_id != value)
				{
					_cost_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + cost_idKey, _cost_id);
				}
			}
		}

		public int cost_count
		{
			get { return _cost_count; }
			set
			{
				if (_cost_count != value)
				{
					_cost_count = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + cost_countKey, _cost_count);
				}
			}
		}

		public int discount
		{
			get { return _discount; }
			set
			{
				if (_discount != value)
				{
					_discount = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + discountKey, _discount);
				}
			}
		}

		public int limite
		{
			get { return _limite; }
			set
			{
				if (_limite != value)
				{
					_limite = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + limiteKey, _limite);
				}
			}
		}

		public string name
		{
			get { return _name; }
			set
			{
				// String comparison is by value, so assigning an equal string with a different
				// reference does not write. Setting null over a non-null value does write.
				if (_name != value)
				{
					_name = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + nameKey, _name);
				}
			}
		}

		public string Icon
		{
			get { return _Icon; }
			set
			{
				if (_Icon != value)
				{
					_Icon = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + IconKey, _Icon);
				}
			}
		}

		public string bg_pic
		{
			get { return _bg_pic; }
			set
			{
				if (_bg_pic != value)
				{
					_bg_pic = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + bg_picKey, _bg_pic);
				}
			}
		}

		public string left_tip_pic
		{
			get { return _left_tip_pic; }
			set
			{
				if (_left_tip_pic != value)
				{
					_left_tip_pic = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + left_tip_picKey, _left_tip_pic);
				}
			}
		}

		public string right_tip_pic
		{
			get { return _right_tip_pic; }
			set
			{
				if (_right_tip_pic != value)
				{
					_right_tip_pic = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + right_tip_picKey, _right_tip_pic);
				}
			}
		}


		#endregion // Getters and Setters



		/// <summary>
		/// Saves the whole current list under this entry, overwriting any earlier saved list. This
		/// is the only way list edits reach storage.
		/// </summary>
		public void Set_item_id ()
		{
			GDEDataManager.SetIntList(_key + "_" + item_idKey, item_id);
		}

		public void Set_item_count ()
		{
			GDEDataManager.SetIntList(_key + "_" + item_countKey, item_count);
		}

		#region Mutators
		/// <summary>
		/// Dictionary defaults are read first and saved data overrides them. With a null dictionary
		/// only saved data is applied, and current field values stay as fallbacks.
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
			dict.TryGetInt(typeKey, out _type);
			dict.TryGetInt(add_on_countKey, out _add_on_count);
			dict.TryGetInt(cost_idKey, out _cost_id);
			dict.TryGetInt(cost_countKey, out _cost_count);
			dict.TryGetInt(discountKey, out _discount);
			dict.TryGetInt(limiteKey, out _limite);
			dict.TryGetString(nameKey, out _name);
			dict.TryGetString(IconKey, out _Icon);
			dict.TryGetString(bg_picKey, out _bg_pic);
			dict.TryGetString(left_tip_picKey, out _left_tip_pic);
			dict.TryGetString(right_tip_picKey, out _right_tip_pic);
			
			// for custom and list types

			dict.TryGetIntList(item_idKey, out item_id);
			dict.TryGetIntList(item_countKey, out item_count);
			// Load Any Saved Data
			LoadFromSavedData(dataKey);
		}

		/// <summary>
		/// Current values act as fallbacks, so a field absent from saved data keeps its earlier
		/// value instead of dropping to zero or empty.
		/// </summary>
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Load everything, even those that have not changed.  This way an item with a missing value in the
			// gde_data.json file will still receive a value from the cached/previous data load.  If we don't do this
				// there is a chance that the item will have a value of 0, empty string, empty vector, etc.
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
			_add_on_count = GDEDataManager.GetInt(_key + "_" + add_on_countKey, _add_on_count);
			_cost_id = GDEDataManager.GetInt(_key + "_" + cost_idKey, _cost_id);
			_cost_count = GDEDataManager.GetInt(_key + "_" + cost_countKey, _cost_count);
			_discount = GDEDataManager.GetInt(_key + "_" + discountKey, _discount);
			_limite = GDEDataManager.GetInt(_key + "_" + limiteKey, _limite);
			_name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
			_Icon = GDEDataManager.GetString(_key + "_" + IconKey, _Icon);
			_bg_pic = GDEDataManager.GetString(_key + "_" + bg_picKey, _bg_pic);
			_left_tip_pic = GDEDataManager.GetString(_key + "_" + left_tip_picKey, _left_tip_pic);
			_right_tip_pic = GDEDataManager.GetString(_key + "_" + right_tip_picKey, _right_tip_pic);

			// again, load everything.
			item_id = GDEDataManager.GetIntList(_key + "_" + item_idKey, item_id);
			item_count = GDEDataManager.GetIntList(_key + "_" + item_countKey, item_count);
		}

		// Resets to the default value
		public void Reset_id() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			// Re-reads the entry after the reset so the in-memory field matches storage.
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(idKey, out _id);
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
		public void Reset_add_on_count() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, add_on_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(add_on_countKey, out _add_on_count);
        }
		// Resets to the default value
		public void Reset_cost_id() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, cost_idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(cost_idKey, out _cost_id);
        }
		// Resets to the default value
		public void Reset_cost_count() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, cost_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(cost_countKey, out _cost_count);
        }
		// Resets to the default value
		public void Reset_discount() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, discountKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(discountKey, out _discount);
        }
		// Resets to the default value
		public void Reset_limite() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, limiteKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(limiteKey, out _limite);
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
		public void Reset_Icon() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, IconKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(IconKey, out _Icon);
        }
		// Resets to the default value
		public void Reset_bg_pic() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, bg_picKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(bg_picKey, out _bg_pic);
        }
		// Resets to the default value
		public void Reset_left_tip_pic() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, left_tip_picKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(left_tip_picKey, out _left_tip_pic);
        }
		// Resets to the default value
		public void Reset_right_tip_pic() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, right_tip_picKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(right_tip_picKey, out _right_tip_pic);
        }
		// Resets to the default value
		public void Reset_item_id() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, item_idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			// Replaces the list reference with the reset one. References held elsewhere still
			// point at the old list.
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(item_idKey, out item_id);
        }
		// Resets to the default value
		public void Reset_item_count() 
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, item_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(item_countKey, out item_count);
        }


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			// Every field, including both lists, must be listed here, or that field would survive
			// a full reset when saved data is reloaded below.
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, typeKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, item_idKey);
			GDEDataManager.ResetToDefault(_key, item_countKey);
			GDEDataManager.ResetToDefault(_key, add_on_countKey);
			GDEDataManager.ResetToDefault(_key, cost_idKey);
			GDEDataManager.ResetToDefault(_key, cost_countKey);
			GDEDataManager.ResetToDefault(_key, discountKey);
			GDEDataManager.ResetToDefault(_key, limiteKey);
			GDEDataManager.ResetToDefault(_key, IconKey);
			GDEDataManager.ResetToDefault(_key, bg_picKey);
			GDEDataManager.ResetToDefault(_key, left_tip_picKey);
			GDEDataManager.ResetToDefault(_key, right_tip_picKey);

			Dictionary<string, object> dict;
			// LoadFromDict also reapplies saved data, so the final values are the defaults plus
			// anything reset did not clear.
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
