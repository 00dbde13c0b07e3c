// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEGiftpackData : IGDEData
	{

		private static string idKey = "id";
		private static string MinPayKey = "MinPay";
		private static string MaxPayKey = "MaxPay";
		private static string MinAveragePayKey = "MinAveragePay";
		private static string MaxAveragePayKey = "MaxAveragePay";
		private static string MinLastPaidTimeKey = "MinLastPaidTime";
		private static string MaxLastPaidTimeKey = "MaxLastPaidTime";
		private static string OFFtitleKey = "OFFtitle";
		private static string LimitTimeKey = "LimitTime";
		private static string PriceKey = "Price";
		private static string OriginalPriceKey = "OriginalPrice";
		private static string PlayIdKey = "PlayId";
		private static string NumKey = "Num";
		public List<int> Num;

		#region Define Members
		private int _id;
		private int _MinPay;
		private int _MaxPay;
		private int _MinAveragePay;
		private int _MaxAveragePay;
		private int _MinLastPaidTime;
		private int _MaxLastPaidTime;
		private int _OFFtitle;
		private int _LimitTime;
		private int _Price;
		private int _OriginalPrice;
		private string _PlayId;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEGiftpackData() { _key = string.Empty; }
		public GDEGiftpackData(string key) { _key = key; }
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

		public int MinPay
		{
			get { return _MinPay; }
			set
			{
				if (_MinPay != value)
				{
					_MinPay = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + MinPayKey, _MinPay);
				}
			}
		}

		public int MaxPay
		{
			get { return _MaxPay; }
			set
			{
				if (_MaxPay != value)
				{
					_MaxPay = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + MaxPayKey, _MaxPay);
				}
			}
		}

		public int MinAveragePay
		{
			get { return _MinAveragePay; }
			set
			{
				if (_MinAveragePay != value)
				{
					_MinAveragePay = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + MinAveragePayKey, _MinAveragePay);
				}
			}
		}

		public int MaxAveragePay
		{
			get { return _MaxAveragePay; }
			set
			{
				if (_MaxAveragePay != value)
				{
					_MaxAveragePay = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + MaxAveragePayKey, _MaxAveragePay);
				}
			}
		}

		public int MinLastPaidTime
		{
			get { return _MinLastPaidTime; }
			set
			{
				if (_MinLastPaidTime != value)
				{
					_MinLastPaidTime = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + MinLastPaidTimeKey, _MinLastPaidTime);
				}
			}
		}

		public int MaxLastPaidTime
		{
			get { return _MaxLastPaidTime; }
			set
			{
				if (_MaxLastPaidTime != value)
				{
					_MaxLastPaidTime = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + MaxLastPaidTimeKey, _MaxLastPaidTime);
				}
			}
		}

		public int OFFtitle
		{
			get { return _OFFtitle; }
			set
			{
				if (_OFFtitle != value)
				{
					_OFFtitle = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + OFFtitleKey, _OFFtitle);
				}
			}
		}

		public int LimitTime
		{
			get { return _LimitTime; }
			set
			{
				if (_LimitTime != value)
				{
					_LimitTime = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + LimitTimeKey, _LimitTime);
				}
			}
		}

		public int Price
		{
			get { return _Price; }
			set
			{
				if (_Price != value)
				{
					_Price = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + PriceKey, _Price);
				}
			}
		}

		public int OriginalPrice
		{
			get { return _OriginalPrice; }
			set
			{
				if (_OriginalPrice != value)
				{
					_OriginalPrice = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + OriginalPriceKey, _OriginalPrice);
				}
			}
		}

		public string PlayId
		{
			get { return _PlayId; }
			set
			{
				if (_PlayId != value)
				{
					_PlayId = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + PlayIdKey, _PlayId);
				}
			}
		}


		#endregion // Getters and Setters



		public void Set_Num ()
		{
			GDEDataManager.SetIntList(_key + "_" + NumKey, Num);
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
			dict.TryGetInt(MinPayKey, out _MinPay);
			dict.TryGetInt(MaxPayKey, out _MaxPay);
			dict.TryGetInt(MinAveragePayKey, out _MinAveragePay);
			dict.TryGetInt(MaxAveragePayKey, out _MaxAveragePay);
			dict.TryGetInt(MinLastPaidTimeKey, out _MinLastPaidTime);
			dict.TryGetInt(MaxLastPaidTimeKey, out _MaxLastPaidTime);
			dict.TryGetInt(OFFtitleKey, out _OFFtitle);
			dict.TryGetInt(LimitTimeKey, out _LimitTime);
			dict.TryGetInt(PriceKey, out _Price);
			dict.TryGetInt(OriginalPriceKey, out _OriginalPrice);
			dict.TryGetString(PlayIdKey, out _PlayId);
			
			// for custom and list types

			dict.TryGetIntList(NumKey, out Num);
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
			_MinPay = GDEDataManager.GetInt(_key + "_" + MinPayKey, _MinPay);
			_MaxPay = GDEDataManager.GetInt(_key + "_" + MaxPayKey, _MaxPay);
			_MinAveragePay = GDEDataManager.GetInt(_key + "_" + MinAveragePayKey, _MinAveragePay);
			_MaxAveragePay = GDEDataManager.GetInt(_key + "_" + MaxAveragePayKey, _MaxAveragePay);
			_MinLastPaidTime = GDEDataManager.GetInt(_key + "_" + MinLastPaidTimeKey, _MinLastPaidTime);
			_MaxLastPaidTime = GDEDataManager.GetInt(_key + "_" + MaxLastPaidTimeKey, _MaxLastPaidTime);
			_OFFtitle = GDEDataManager.GetInt(_key + "_" + OFFtitleKey, _OFFtitle);
			_LimitTime = GDEDataManager.GetInt(_key + "_" + LimitTimeKey, _LimitTime);
			_Price = GDEDataManager.GetInt(_key + "_" + PriceKey, _Price);
			_OriginalPrice = GDEDataManager.GetInt(_key + "_" + OriginalPriceKey, _OriginalPrice);
			_PlayId = GDEDataManager.GetString(_key + "_" + PlayIdKey, _PlayId);

			// again, load everything.
			Num = GDEDataManager.GetIntList(_key + "_" + NumKey, Num);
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
		public void Reset_MinPay()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, MinPayKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(MinPayKey, out _MinPay);
		}
		// Resets to the default value
		public void Reset_MaxPay()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, MaxPayKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(MaxPayKey, out _MaxPay);
		}
		// Resets to the default value
		public void Reset_MinAveragePay()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, MinAveragePayKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(MinAveragePayKey, out _MinAveragePay);
		}
		// Resets to the default value
		public void Reset_MaxAveragePay()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, MaxAveragePayKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(MaxAveragePayKey, out _MaxAveragePay);
		}
		// Resets to the default value
		public void Reset_MinLastPaidTime()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, MinLastPaidTimeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(MinLastPaidTimeKey, out _MinLastPaidTime);
		}
		// Resets to the default value
		public void Reset_MaxLastPaidTime()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, MaxLastPaidTimeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(MaxLastPaidTimeKey, out _MaxLastPaidTime);
		}
		// Resets to the default value
		public void Reset_OFFtitle()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, OFFtitleKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(OFFtitleKey, out _OFFtitle);
		}
		// Resets to the default value
		public void Reset_LimitTime()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, LimitTimeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(LimitTimeKey, out _LimitTime);
		}
		// Resets to the default value
		public void Reset_Price()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, PriceKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(PriceKey, out _Price);
		}
		// Resets to the default value
		public void Reset_OriginalPrice()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, OriginalPriceKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(OriginalPriceKey, out _OriginalPrice);
		}
		// Resets to the default value
		public void Reset_PlayId()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, PlayIdKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(PlayIdKey, out _PlayId);
		}
		// Resets to the default value
		public void Reset_Num()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, NumKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(NumKey, out Num);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, MinPayKey);
			GDEDataManager.ResetToDefault(_key, MaxPayKey);
			GDEDataManager.ResetToDefault(_key, MinAveragePayKey);
			GDEDataManager.ResetToDefault(_key, MaxAveragePayKey);
			GDEDataManager.ResetToDefault(_key, MinLastPaidTimeKey);
			GDEDataManager.ResetToDefault(_key, MaxLastPaidTimeKey);
			GDEDataManager.ResetToDefault(_key, OFFtitleKey);
			GDEDataManager.ResetToDefault(_key, LimitTimeKey);
			GDEDataManager.ResetToDefault(_key, PriceKey);
			GDEDataManager.ResetToDefault(_key, OriginalPriceKey);
			GDEDataManager.ResetToDefault(_key, NumKey);
			GDEDataManager.ResetToDefault(_key, PlayIdKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
