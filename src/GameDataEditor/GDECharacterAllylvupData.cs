/*
 * Holds a record of six int and two float fields and keeps it in step with GDEDataManager under
 * keys of the form record key, underscore, field key. Setters write through only when the value
 * changes. LoadFromDict reads a definition dictionary, then LoadFromSavedData reassigns each field
 * from the manager with that value passed in. The Reset_ methods and ResetAll call ResetToDefault
 * and re-read the record's current dictionary.
 */
using System.Collections.Generic;
using GameDataEditor;
namespace GameDataEditor
{
	public class GDECharacterAllylvupData : IGDEData 
	{
		private static string pet_idKey = "pet_id";
		private int _pet_id;
		/// <summary>
		/// IDKey ("ID") and pet_idKey are separate entries. With record key "lv_5", they become
		/// "lv_5_ID" and "lv_5_pet_id".
		/// </summary>
		private static string IDKey = "ID";
		private int _ID;
		private static string pet_lvKey = "pet_lv";
		private int _pet_lv;
		private static string expKey = "exp";
		private int _exp;
		private static string advance_itemKey = "advance_item";
		private int _advance_item;
		private static string advance_coinsKey = "advance_coins";
		private int _advance_coins;
		/// <summary>
		/// Here mp_base is a float, stored with SetFloat and read with GetFloat. The same field key
		/// string is int-typed in GDECharacterAllyData, and the two are kept apart only by their
		/// record key prefixes.
		/// </summary>
		private static string mp_baseKey = "mp_base";
		private float _mp_base;
		private static string mp_gainKey = "mp_gain";
		private float _mp_gain;
		

		/// <summary>
		/// Leaves the record key empty, so a setter used before a load writes keys such as "_exp".
		/// </summary>
		public GDECharacterAllylvupData()
		{
			_key = string.Empty;
		}

		public GDECharacterAllylvupData(string key)
		{
			 _key = key;
		}

		// Properties
		public int pet_id
		{
			get { return _pet_id; }
			set
			{
				// Writes only when the value differs, so assigning the current value, including 0
				// on a fresh object, makes no manager call.
				if( _pet_id != value ) 
				{
					_pet_id = value;
					GDEDataManager.SetInt(_key + "_" + pet_idKey, _pet_id);
				}
			}
		}

		public int ID
		{
			get { return _ID; }
			set
			{
				if( _ID != value ) 
				{
					_ID = value;
					GDEDataManager.SetInt(_key + "_" + IDKey, _ID);
				}
			}
		}

		public int pet_lv
		{
			get { return _pet_lv; }
			set
			{
				if( _pet_lv != value ) 
				{
					_pet_lv = value;
					GDEDataManager.SetInt(_key + "_" + pet_lvKey, _pet_lv);
				}
			}
		}

		public int exp
		{
			get { return _exp; }
			set
			{
				if( _exp != value ) 
				{
					_exp = value;
					GDEDataManager.SetInt(_key + "_" + expKey, _exp);
				}
			}
		}

		public int advance_item
		{
			get { return _advance_item; }
			set
			{
				if( _advance_item != value ) 
				{
					_advance_item = value;
					GDEDataManager.SetInt(_key + "_" + advance_itemKey, _advance_item);
				}
			}
		}

		public int advance_coins
		{
			get { return _advance_coins; }
			set
			{
				if( _advance_coins != value ) 
				{
					_advance_coins = value;
					GDEDataManager.SetInt(_key + "_" + advance_coinsKey, _advance_coins);
				}
			}
		}

		public float mp_base
		{
			get { return _mp_base; }
			set
			{
				// The float comparison is exact, so any bit-level difference counts as a change.
				// NaN never equals itself, so assigning NaN writes every time.
				if( _mp_base != value ) 
				{
					_mp_base = value;
					GDEDataManager.SetFloat(_key + "_" + mp_baseKey, _mp_base);
				}
			}
		}

		public float mp_gain
		{
			get { return _mp_gain; }
			set
			{
				if( _mp_gain != value ) 
				{
					_mp_gain = value;
					GDEDataManager.SetFloat(_key + "_" + mp_gainKey, _mp_gain);
				}
			}
		}



		// Load
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			// The key is stored before the null check so that both paths load and later write the
			// same record.
			_key = dataKey;
			// With no dictionary, fields keep their current values and only the saved-data pass
			// runs.
			if (dict == null)
			{
				LoadFromSavedData( dataKey );
				return;
			}

		 	// Reads definition values directly into the backing fields, so no setter write-backs
		 	// occur during loading.
		 	dict.TryGetInt( pet_idKey, out _pet_id );
		 	dict.TryGetInt( IDKey, out _ID );
		 	dict.TryGetInt( pet_lvKey, out _pet_lv );
		 	dict.TryGetInt( expKey, out _exp );
		 	dict.TryGetInt( advance_itemKey, out _advance_item );
		 	dict.TryGetInt( advance_coinsKey, out _advance_coins );
		 	dict.TryGetFloat( mp_baseKey, out _mp_base );
		 	dict.TryGetFloat( mp_gainKey, out _mp_gain );
			
			// Must follow the dictionary pass, because it receives those values as the second
			// arguments to GetInt and GetFloat.
			LoadFromSavedData( dataKey );
		}

		// Load From Save Data
		public override void LoadFromSavedData(string dataKey)
		{
			// Reassigns all eight backing fields directly, bypassing the change-checking setters.
			_key = dataKey;
			_pet_id = GDEDataManager.GetInt(_key + "_" + pet_idKey, _pet_id);
			_ID = GDEDataManager.GetInt(_key + "_" + IDKey, _ID);
			_pet_lv = GDEDataManager.GetInt(_key + "_" + pet_lvKey, _pet_lv);
			_exp = GDEDataManager.GetInt(_key + "_" + expKey, _exp);
			_advance_item = GDEDataManager.GetInt(_key + "_" + advance_itemKey, _advance_item);
			_advance_coins = GDEDataManager.GetInt(_key + "_" + advance_coinsKey, _advance_coins);
			_mp_base = GDEDataManager.GetFloat(_key + "_" + mp_baseKey, _mp_base);
			_mp_gain = GDEDataManager.GetFloat(_key + "_" + mp_gainKey, _mp_gain);
		}

		// Reset Functions
		public void Reset_pet_id()
		{
			// Resets only pet_id, fetches the record's full current dictionary, and copies pet_id
			// alone back. The other fields are unchanged.
			GDEDataManager.ResetToDefault(_key, pet_idKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( pet_idKey, out _pet_id );
		}

		public void Reset_ID()
		{
			GDEDataManager.ResetToDefault(_key, IDKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( IDKey, out _ID );
		}

		public void Reset_pet_lv()
		{
			GDEDataManager.ResetToDefault(_key, pet_lvKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( pet_lvKey, out _pet_lv );
		}

		public void Reset_exp()
		{
			GDEDataManager.ResetToDefault(_key, expKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( expKey, out _exp );
		}

		public void Reset_advance_item()
		{
			GDEDataManager.ResetToDefault(_key, advance_itemKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( advance_itemKey, out _advance_item );
		}

		public void Reset_advance_coins()
		{
			GDEDataManager.ResetToDefault(_key, advance_coinsKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( advance_coinsKey, out _advance_coins );
		}

		public void Reset_mp_base()
		{
			GDEDataManager.ResetToDefault(_key, mp_baseKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	// The float fields are re-read with TryGetFloat, matching how they are loaded in
		 	// LoadFromDict.
		 	currentData.TryGetFloat( mp_baseKey, out _mp_base );
		}

		public void Reset_mp_gain()
		{
			GDEDataManager.ResetToDefault(_key, mp_gainKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetFloat( mp_gainKey, out _mp_gain );
		}

		
		public void ResetAll()
		{
			// Resets all eight field keys. These calls must finish before Get so the fetched
			// dictionary holds the reset values.
			GDEDataManager.ResetToDefault(_key, pet_idKey);
			GDEDataManager.ResetToDefault(_key, IDKey);
			GDEDataManager.ResetToDefault(_key, pet_lvKey);
			GDEDataManager.ResetToDefault(_key, expKey);
			GDEDataManager.ResetToDefault(_key, mp_baseKey);
			GDEDataManager.ResetToDefault(_key, mp_gainKey);
			GDEDataManager.ResetToDefault(_key, advance_itemKey);
			GDEDataManager.ResetToDefault(_key, advance_coinsKey);


			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	// Runs both load passes on the fetched dictionary. If Get yields null, only
		 	// LoadFromSavedData runs.
		 	LoadFromDict( _key, currentData );
		}

		
	}
}
