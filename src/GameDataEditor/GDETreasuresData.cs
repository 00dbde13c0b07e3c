/*
 * Holds one treasure record stored under the key in _key: four ints, three strings and two int
 * lists. LoadFromDict takes values from a definition dictionary and then lets values saved in
 * GDEDataManager override them, passing each current value as the fallback. Scalar setters save on
 * change under "<_key>_<field name>". The two lists are public and are saved only through
 * Set_reward_content_id and Set_reward_num. Reset methods restore stored defaults and re-read
 * values from the dictionary, bypassing the setters so that resets cause no further writes.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDETreasuresData : IGDEData
	{
		public GDETreasuresData() { _key = string.Empty; }	
		public GDETreasuresData( string key ) { _key =  key; }	

		
		private int _id;
		private int _reward_type;
		private int _reward_type_point;
		private int _reward_point;
		private string _lottery_type;
		private string _reward_name;
		private string _desc;
		/// <summary>
		/// These public lists are not tracked. Changes to their contents stay local until the
		/// matching Set_ method is called.
		/// </summary>
		public List<int> reward_content_id;
		public List<int> reward_num;

		
		/// <summary>
		/// Each name serves both as a key in the definition dictionary and as the suffix of a saved
		/// value name. Changing one makes values already stored under the old name unreachable.
		/// </summary>
		static string idKey="id";
		static string reward_typeKey="reward_type";
		static string reward_type_pointKey="reward_type_point";
		static string reward_pointKey="reward_point";
		static string lottery_typeKey="lottery_type";
		static string reward_nameKey="reward_name";
		static string descKey="desc";
		static string reward_content_idKey="reward_content_id";
		static string reward_numKey="reward_num";

		public int id
		{
			get
			{
				return _id; 
			}
			set
			{
				if(_id != value)
				{
					_id = value;
					GDEDataManager.SetInt( _key+"_"+idKey, _id );
				}
			}
		}

		public int reward_type
		{
			get
			{
				return _reward_type; 
			}
			set
			{
				// Saving only on a real change avoids writing the same value again. For example,
				// with key "R7", changing reward_type to 2 stores "R7_reward_type" = 2.
				if(_reward_type != value)
				{
					_reward_type = value;
					GDEDataManager.SetInt( _key+"_"+reward_typeKey, _reward_type );
				}
			}
		}

		public int reward_type_point
		{
			get
			{
				return _reward_type_point; 
			}
			set
			{
				if(_reward_type_point != value)
				{
					_reward_type_point = value;
					GDEDataManager.SetInt( _key+"_"+reward_type_pointKey, _reward_type_point );
				}
			}
		}

		public int reward_point
		{
			get
			{
				return _reward_point; 
			}
			set
			{
				if(_reward_point != value)
				{
					_reward_point = value;
					GDEDataManager.SetInt( _key+"_"+reward_pointKey, _reward_point );
				}
			}
		}

		public string lottery_type
		{
			get
			{
				return _lottery_type; 
			}
			set
			{
				// String != compares contents, so assigning an equal string built elsewhere writes
				// nothing.
				if(_lottery_type != value)
				{
					_lottery_type = value;
					GDEDataManager.SetString( _key+"_"+lottery_typeKey, _lottery_type );
				}
			}
		}

		public string reward_name
		{
			get
			{
				return _reward_name; 
			}
			set
			{
				if(_reward_name != value)
				{
					_reward_name = value;
					GDEDataManager.SetString( _key+"_"+reward_nameKey, _reward_name );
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
				if(_desc != value)
				{
					_desc = value;
					GDEDataManager.SetString( _key+"_"+descKey, _desc );
				}
			}
		}

		/// <summary>
		/// This saves the list's current contents. Callers must invoke it after editing
		/// reward_content_id, because nothing else persists changes to that list.
		/// </summary>
		public void Set_reward_content_id()
		{
			GDEDataManager.SetIntList( _key+"_"+reward_content_idKey, reward_content_id );
		} 
		public void Set_reward_num()
		{
			GDEDataManager.SetIntList( _key+"_"+reward_numKey, reward_num );
		} 


		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData( dataKey );
				return;
			}

			// These reads fill the backing fields directly and skip the setters, so loading does
			// not save anything back.
			dict.TryGetInt( idKey, out _id );
			dict.TryGetInt( reward_typeKey, out _reward_type );
			dict.TryGetInt( reward_type_pointKey, out _reward_type_point );
			dict.TryGetInt( reward_pointKey, out _reward_point );
			dict.TryGetString( lottery_typeKey, out _lottery_type );
			dict.TryGetString( reward_nameKey, out _reward_name );
			dict.TryGetString( descKey, out _desc );
			dict.TryGetIntList( reward_content_idKey, out reward_content_id );
			dict.TryGetIntList( reward_numKey, out reward_num );
			// Saved values are applied after the dictionary so that they take priority, and the
			// dictionary values act as the defaults.
			LoadFromSavedData( dataKey );
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			// Each Get call returns the saved value if there is one, and otherwise the fallback,
			// which is the field's current value.
			_id = GDEDataManager.GetInt( _key+"_"+idKey , _id );
			_reward_type = GDEDataManager.GetInt( _key+"_"+reward_typeKey , _reward_type );
			_reward_type_point = GDEDataManager.GetInt( _key+"_"+reward_type_pointKey , _reward_type_point );
			_reward_point = GDEDataManager.GetInt( _key+"_"+reward_pointKey , _reward_point );
			_lottery_type = GDEDataManager.GetString( _key+"_"+lottery_typeKey , _lottery_type );
			_reward_name = GDEDataManager.GetString( _key+"_"+reward_nameKey , _reward_name );
			_desc = GDEDataManager.GetString( _key+"_"+descKey , _desc );
			// The list fields are reassigned here, so a list reference a caller obtained earlier
			// may no longer be the one this object holds.
			reward_content_id = GDEDataManager.GetIntList( _key+"_"+reward_content_idKey , reward_content_id );
			reward_num = GDEDataManager.GetIntList( _key+"_"+reward_numKey , reward_num );
		}

		public void Reset_id()
		{
			// Restores the stored default for id, then refreshes id from the record's dictionary
			// only. Saved values for other fields are not reapplied.
			GDEDataManager.ResetToDefault( _key, idKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  idKey, out _id );
		} 
		public void Reset_reward_type()
		{
			GDEDataManager.ResetToDefault( _key, reward_typeKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  reward_typeKey, out _reward_type );
		} 
		public void Reset_reward_type_point()
		{
			GDEDataManager.ResetToDefault( _key, reward_type_pointKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  reward_type_pointKey, out _reward_type_point );
		} 
		public void Reset_reward_point()
		{
			GDEDataManager.ResetToDefault( _key, reward_pointKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  reward_pointKey, out _reward_point );
		} 
		public void Reset_lottery_type()
		{
			GDEDataManager.ResetToDefault( _key, lottery_typeKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetString(  lottery_typeKey, out _lottery_type );
		} 
		public void Reset_reward_name()
		{
			GDEDataManager.ResetToDefault( _key, reward_nameKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetString(  reward_nameKey, out _reward_name );
		} 
		public void Reset_desc()
		{
			GDEDataManager.ResetToDefault( _key, descKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetString(  descKey, out _desc );
		} 
		public void Reset_reward_content_id()
		{
			GDEDataManager.ResetToDefault( _key, reward_content_idKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			// This reassigns the list through out, so any unsaved edits to the previous list are
			// dropped from this object.
			dict.TryGetIntList(  reward_content_idKey, out reward_content_id );
		} 
		public void Reset_reward_num()
		{
			GDEDataManager.ResetToDefault( _key, reward_numKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetIntList(  reward_numKey, out reward_num );
		} 
		public void ResetAll()
		{
				// Resets all nine fields, then reloads them together through LoadFromDict, which
				// also reapplies any saved values.
				GDEDataManager.ResetToDefault( _key, idKey );
				GDEDataManager.ResetToDefault( _key, lottery_typeKey );
				GDEDataManager.ResetToDefault( _key, reward_typeKey );
				GDEDataManager.ResetToDefault( _key, reward_type_pointKey );
				GDEDataManager.ResetToDefault( _key, reward_nameKey );
				GDEDataManager.ResetToDefault( _key, reward_content_idKey );
				GDEDataManager.ResetToDefault( _key, reward_numKey );
				GDEDataManager.ResetToDefault( _key, reward_pointKey );
				GDEDataManager.ResetToDefault( _key, descKey );
				Dictionary<string, object> dict;
				GDEDataManager.Get( _key, out dict );
				LoadFromDict( _key, dict );
		}
	}
}
