/*
 * Holds a record made of an id and one int list, loaded from a dictionary of defaults and then
 * overlaid with values saved through GDEDataManager under the record key, an underscore and the
 * field key. The id setter saves on change, while the list is saved only through Set_value; the
 * Reset_ methods restore defaults and read them back.
 */
using System;
using System.Collections.Generic;
using UnityEngine; //Needed for Color/Vector/etc..

namespace GameDataEditor
{
	public class GDEArrayData : IGDEData //AUTO GENERATED
	{
		#region Keys
		//Use keys to access values in the dictionary
		static string idKey = "id"; //int
		static string valueKey = "value"; //List<int>
		#endregion
		
		#region Members
		int _id;
		/// <summary>
		/// Type: List<int>.
		/// </summary>		
		public List<int> value;
		#endregion		
		#region Properties
		public int id
		{
			get
			{
		        return _id;
			}
			set 
			{
                // Inside this setter, value is the setter's implicit parameter, which hides the
                // list field of the same name.
                if (_id != value)
                {
                    _id = value;
                    GDEDataManager.SetInt(_key + "_" + idKey, _id);
                }
			}
		}
		#endregion

		#region Methods
		public GDEArrayData()
		{
			_key = string.Empty;
		}
		
		public GDEArrayData(string key)
		{
			_key = key;
		}
		
		public void Set_value()
		{
			// Here value is the list field, since this is an ordinary method with no setter
			// parameter.
			GDEDataManager.SetIntList(_key + "_" + valueKey, value);			
		}
		
		#region Load
		//Loads data from dict. If dict is null, checks for saved data.
		//If no data is found, peristant data is used.
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			// A null dictionary skips the defaults and loads saved values only.
			if (null == dict) //Probably loading from save..
			{
				LoadFromSavedData(dataKey);
				return;
			}
			
			dict.TryGetInt(GDEArrayData.idKey, out _id);
			dict.TryGetIntList(GDEArrayData.valueKey, out value);
			// Saved values are applied after the defaults so they take precedence.
			LoadFromSavedData(dataKey);
		}

		//LoadFromSaved..
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			
			// The current field values, just read from the dictionary, are passed as the second
			// argument.
			_id = GDEDataManager.GetInt(_key + "_" + GDEArrayData.idKey, _id);
			value = GDEDataManager.GetIntList(_key + "_" + GDEArrayData.valueKey, value);
		}		
		#endregion
		
		#region Set To Default
		public void Reset_id()
		{
			GDEDataManager.ResetToDefault(_key, GDEArrayData.idKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// The id is re-read from the dictionary after its default is restored.
			data.TryGetInt(GDEArrayData.idKey, out _id);
		}
		
		public void Reset_value()
		{
			GDEDataManager.ResetToDefault(_key, GDEArrayData.valueKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(GDEArrayData.valueKey, out value);
		}
		
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, GDEArrayData.idKey);
			GDEDataManager.ResetToDefault(_key, GDEArrayData.valueKey);

			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// Both fields are reloaded through the defaults-then-saved path.
			LoadFromDict(_key, data);
		}
		
		#endregion		
		#endregion
	}
}
