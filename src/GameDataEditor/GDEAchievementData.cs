/*
 * Holds one record's achievement fields, loaded first from a dictionary of default values and then
 * overlaid with values saved through GDEDataManager under names made of the record key, an
 * underscore and a field key. The scalar properties write through to GDEDataManager whenever a
 * different value is assigned, but the three public int lists are written only when their Set_
 * method is called. Each Reset_ method asks GDEDataManager to restore one field's default and then
 * reads that field back from the record's dictionary; ResetAll does this for every field and
 * reloads through LoadFromDict. A load call sets the key prefix that later setters use.
 */
using System;
using System.Collections.Generic;
using UnityEngine; //Needed for Color/Vector/etc..

namespace GameDataEditor
{
	public class GDEAchievementData : IGDEData //AUTO GENERATED
	{
		#region Keys
		//Use keys to access values in the dictionary
		static string idKey = "id"; //int
		/// <summary>
		/// Each key string serves twice: as the entry name when reading the defaults dictionary,
		/// and after the record key and an underscore as the saved-data name, so changing one
		/// changes both lookups.
		/// </summary>
		static string interface_idKey = "interface_id"; //int
		static string priorityKey = "priority"; //int
		static string typeKey = "type"; //int
		static string iconKey = "icon"; //int
		static string nameKey = "name"; //string
		static string descKey = "desc"; //string
		/// <summary>
		/// The three list keys are stored whole through SetIntList rather than item by item.
		/// </summary>
		static string star_levelKey = "star_level"; //List<int>
		static string reward_typeKey = "reward_type"; //List<int>
		static string diamond_levelKey = "diamond_level"; //List<int>
		#endregion
		
		#region Members
		/// <summary>
		/// Load and reset methods assign these backing fields directly, bypassing the setters, so
		/// loading never writes values back to saved data.
		/// </summary>
		int _id;
		int _interface_id;
		int _priority;
		int _type;
		int _icon;
		string _name;
		string _desc;
		/// <summary>
		/// Type: List<int>.
		/// </summary>		
		public List<int> star_level;
		/// <summary>
		/// Type: List<int>.
		/// </summary>		
		public List<int> reward_type;
		/// <summary>
		/// Type: List<int>.
		/// </summary>		
		public List<int> diamond_level;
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
                // An unchanged value skips the save call entirely.
                if (_id != value)
                {
                    _id = value;
                    // With a record key of "ach_3" this saves under "ach_3_id".
                    GDEDataManager.SetInt(_key + "_" + idKey, _id);
                }
			}
		}
		
		public int interface_id
		{
			get
			{
		        return _interface_id;
			}
			set 
			{
                if (_interface_id != value)
                {
                    _interface_id = value;
                    GDEDataManager.SetInt(_key + "_" + interface_idKey, _interface_id);
                }
			}
		}
		
		public int priority
		{
			get
			{
		        return _priority;
			}
			set 
			{
                if (_priority != value)
                {
                    _priority = value;
                    GDEDataManager.SetInt(_key + "_" + priorityKey, _priority);
                }
			}
		}
		
		public int type
		{
			get
			{
		        return _type;
			}
			set 
			{
                if (_type != value)
                {
                    _type = value;
                    GDEDataManager.SetInt(_key + "_" + typeKey, _type);
                }
			}
		}
		
		public int icon
		{
			get
			{
		        return _icon;
			}
			set 
			{
                if (_icon != value)
                {
                    _icon = value;
                    GDEDataManager.SetInt(_key + "_" + iconKey, _icon);
                }
			}
		}
		
		public string name
		{
			get
			{
		        return _name;
			}
			set 
			{
                // String inequality here compares contents, so assigning an equal string from
                // another instance does not trigger a save.
                if (_name != value)
                {
                    _name = value;
                    GDEDataManager.SetString(_key + "_" + nameKey, _name);
                }
			}
		}
		
		public string desc
		{
			get
			{
		        return _desc;
			}
			set 
			{
                if (_desc != value)
                {
                    _desc = value;
                    GDEDataManager.SetString(_key + "_" + descKey, _desc);
                }
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The key stays empty until LoadFromDict or LoadFromSavedData assigns one.
		/// </summary>
		public GDEAchievementData()
		{
			_key = string.Empty;
		}
		
		/// <summary>
		/// This key becomes the prefix of every saved entry this record reads or writes.
		/// </summary>
		public GDEAchievementData(string key)
		{
			_key = key;
		}
		
		/// <summary>
		/// Changing star_level in place affects memory only; this call stores the list's current
		/// contents under the record's star_level entry.
		/// </summary>
		public void Set_star_level()
		{
			GDEDataManager.SetIntList(_key + "_" + star_levelKey, star_level);			
		}
		/// <summary>
		/// Same pattern as Set_star_level, for reward_type.
		/// </summary>
		public void Set_reward_type()
		{
			GDEDataManager.SetIntList(_key + "_" + reward_typeKey, reward_type);			
		}
		/// <summary>
		/// Same pattern as Set_star_level, for diamond_level.
		/// </summary>
		public void Set_diamond_level()
		{
			GDEDataManager.SetIntList(_key + "_" + diamond_levelKey, diamond_level);			
		}
		
		#region Load
		//Loads data from dict. If dict is null, checks for saved data.
		//If no data is found, peristant data is used.
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			// The key is assigned before the branch so both paths and later setters use this
			// record's prefix.
			_key = dataKey;
			
			// With no dictionary the fields keep their current values, which LoadFromSavedData
			// then hands on as fallbacks.
			if (null == dict) //Probably loading from save..
			{
				LoadFromSavedData(dataKey);
				return;
			}
			
			// Dictionary values are read first as the defaults.
			dict.TryGetInt(GDEAchievementData.idKey, out _id);
			dict.TryGetInt(GDEAchievementData.interface_idKey, out _interface_id);
			dict.TryGetInt(GDEAchievementData.priorityKey, out _priority);
			dict.TryGetInt(GDEAchievementData.typeKey, out _type);
			dict.TryGetInt(GDEAchievementData.iconKey, out _icon);
			dict.TryGetString(GDEAchievementData.nameKey, out _name);
			dict.TryGetString(GDEAchievementData.descKey, out _desc);
			dict.TryGetIntList(GDEAchievementData.star_levelKey, out star_level);
			dict.TryGetIntList(GDEAchievementData.reward_typeKey, out reward_type);
			dict.TryGetIntList(GDEAchievementData.diamond_levelKey, out diamond_level);
			// Saved values are applied after the defaults; in the reverse order the defaults would
			// overwrite changes saved earlier.
			LoadFromSavedData(dataKey);
		}

		//LoadFromSaved..
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			
			// Each getter receives the current field, just filled from the dictionary or left from
			// before, as its second argument.
			_id = GDEDataManager.GetInt(_key + "_" + GDEAchievementData.idKey, _id);
			_interface_id = GDEDataManager.GetInt(_key + "_" + GDEAchievementData.interface_idKey, _interface_id);
			_priority = GDEDataManager.GetInt(_key + "_" + GDEAchievementData.priorityKey, _priority);
			_type = GDEDataManager.GetInt(_key + "_" + GDEAchievementData.typeKey, _type);
			_icon = GDEDataManager.GetInt(_key + "_" + GDEAchievementData.iconKey, _icon);
			_name = GDEDataManager.GetString(_key + "_" + GDEAchievementData.nameKey, _name);
			_desc = GDEDataManager.GetString(_key + "_" + GDEAchievementData.descKey, _desc);
			// The list fields pass their current list as the second argument in the same way.
			star_level = GDEDataManager.GetIntList(_key + "_" + GDEAchievementData.star_levelKey, star_level);
			reward_type = GDEDataManager.GetIntList(_key + "_" + GDEAchievementData.reward_typeKey, reward_type);
			diamond_level = GDEDataManager.GetIntList(_key + "_" + GDEAchievementData.diamond_levelKey, diamond_level);
		}		
		#endregion
		
		#region Set To Default
		public void Reset_id()
		{
			// The default is restored before the dictionary is fetched so the read below sees it;
			// no other field is touched.
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.idKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// The field is read from the record's dictionary, not from saved data.
			data.TryGetInt(GDEAchievementData.idKey, out _id);
		}
		
		public void Reset_interface_id()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.interface_idKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(GDEAchievementData.interface_idKey, out _interface_id);
		}
		
		public void Reset_priority()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.priorityKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(GDEAchievementData.priorityKey, out _priority);
		}
		
		public void Reset_type()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.typeKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(GDEAchievementData.typeKey, out _type);
		}
		
		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.iconKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(GDEAchievementData.iconKey, out _icon);
		}
		
		public void Reset_name()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.nameKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(GDEAchievementData.nameKey, out _name);
		}
		
		public void Reset_desc()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.descKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(GDEAchievementData.descKey, out _desc);
		}
		
		public void Reset_star_level()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.star_levelKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(GDEAchievementData.star_levelKey, out star_level);
		}
		
		public void Reset_reward_type()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.reward_typeKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(GDEAchievementData.reward_typeKey, out reward_type);
		}
		
		public void Reset_diamond_level()
		{
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.diamond_levelKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(GDEAchievementData.diamond_levelKey, out diamond_level);
		}
		
		public void ResetAll()
		{
			// All ten field keys are reset, though not in declaration order.
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.idKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.interface_idKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.priorityKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.nameKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.star_levelKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.reward_typeKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.diamond_levelKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.descKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.typeKey);
			GDEDataManager.ResetToDefault(_key, GDEAchievementData.iconKey);

			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// Reloading goes through LoadFromDict, so every field takes its dictionary value and
			// then the saved-data overlay, the same path as the first load.
			LoadFromDict(_key, data);
		}
		
		#endregion		
		#endregion
	}
}
