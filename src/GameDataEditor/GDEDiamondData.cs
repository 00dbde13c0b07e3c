// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEDiamondData : IGDEData
	{

		private static string idKey = "id";
		private static string nameKey = "name";
		private static string priceKey = "price";
		private static string diamondKey = "diamond";
		private static string unlimitedKey = "unlimited";
		private static string purchase_idKey = "purchase_id";
		private static string HW_PriceKey = "HW_Price";

		#region Define Members
		private int _id;
		private string _name;
		private float _price;
		private int _diamond;
		private int _unlimited;
		private string _purchase_id;
		private float _HW_Price;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEDiamondData() { _key = string.Empty; }
		public GDEDiamondData(string key) { _key = key; }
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

		public float price
		{
			get { return _price; }
			set
			{
				if (_price != value)
				{
					_price = value;
					// Force save
					GDEDataManager.SetFloat(_key + "_" + priceKey, _price);
				}
			}
		}

		public int diamond
		{
			get { return _diamond; }
			set
			{
				if (_diamond != value)
				{
					_diamond = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + diamondKey, _diamond);
				}
			}
		}

		public int unlimited
		{
			get { return _unlimited; }
			set
			{
				if (_unlimited != value)
				{
					_unlimited = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + unlimitedKey, _unlimited);
				}
			}
		}

		public string purchase_id
		{
			get { return _purchase_id; }
			set
			{
				if (_purchase_id != value)
				{
					_purchase_id = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + purchase_idKey, _purchase_id);
				}
			}
		}

		public float HW_Price
		{
			get { return _HW_Price; }
			set
			{
				if (_HW_Price != value)
				{
					_HW_Price = value;
					// Force save
					GDEDataManager.SetFloat(_key + "_" + HW_PriceKey, _HW_Price);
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
			dict.TryGetFloat(priceKey, out _price);
			dict.TryGetInt(diamondKey, out _diamond);
			dict.TryGetInt(unlimitedKey, out _unlimited);
			dict.TryGetString(purchase_idKey, out _purchase_id);
			dict.TryGetFloat(HW_PriceKey, out _HW_Price);
			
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
			_price = GDEDataManager.GetFloat(_key + "_" + priceKey, _price);
			_diamond = GDEDataManager.GetInt(_key + "_" + diamondKey, _diamond);
			_unlimited = GDEDataManager.GetInt(_key + "_" + unlimitedKey, _unlimited);
			_purchase_id = GDEDataManager.GetString(_key + "_" + purchase_idKey, _purchase_id);
			_HW_Price = GDEDataManager.GetFloat(_key + "_" + HW_PriceKey, _HW_Price);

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
		public void Reset_price()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, priceKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(priceKey, out _price);
		}
		// Resets to the default value
		public void Reset_diamond()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, diamondKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(diamondKey, out _diamond);
		}
		// Resets to the default value
		public void Reset_unlimited()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, unlimitedKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(unlimitedKey, out _unlimited);
		}
		// Resets to the default value
		public void Reset_purchase_id()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, purchase_idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(purchase_idKey, out _purchase_id);
		}
		// Resets to the default value
		public void Reset_HW_Price()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, HW_PriceKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(HW_PriceKey, out _HW_Price);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, priceKey);
			GDEDataManager.ResetToDefault(_key, diamondKey);
			GDEDataManager.ResetToDefault(_key, unlimitedKey);
			GDEDataManager.ResetToDefault(_key, purchase_idKey);
			GDEDataManager.ResetToDefault(_key, HW_PriceKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
