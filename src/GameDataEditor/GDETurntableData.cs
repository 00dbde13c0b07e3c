/*
 * Holds one turntable record of six ints stored under the key in _key. LoadFromDict reads the
 * definition dictionary and then applies values saved in GDEDataManager on top, each falling back
 * to the current value when nothing is saved. Every property setter saves on change under
 * "<_key>_<field name>". Reset methods restore stored defaults and re-read fields from the
 * dictionary without going through the setters.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDETurntableData : IGDEData
	{
		public GDETurntableData() { _key = string.Empty; }	
		public GDETurntableData( string key ) { _key =  key; }	

		
		/// <summary>
		/// These backing fields hold the working values. Only assignments through the properties
		/// are saved; the load and reset methods write these fields directly and save nothing.
		/// </summary>
		private int _id;
		private int _reward_content_id;
		private int _reward_num;
		private int _normal_table;
		private int _time3_table;
		private int _video_table;

		
		/// <summary>
		/// These names are both the dictionary keys and the suffixes of the saved value names, so a
		/// rename affects both kinds of lookup.
		/// </summary>
		static string idKey="id";
		static string reward_content_idKey="reward_content_id";
		static string reward_numKey="reward_num";
		static string normal_tableKey="normal_table";
		static string time3_tableKey="time3_table";
		static string video_tableKey="video_table";

		public int id
		{
			get
			{
				return _id; 
			}
			set
			{
				// With key "W1", setting id from 0 to 4 stores "W1_id" = 4. Assigning 4 again
				// skips the write.
				if(_id != value)
				{
					_id = value;
					GDEDataManager.SetInt( _key+"_"+idKey, _id );
				}
			}
		}

		public int reward_content_id
		{
			get
			{
				return _reward_content_id; 
			}
			set
			{
				if(_reward_content_id != value)
				{
					_reward_content_id = value;
					GDEDataManager.SetInt( _key+"_"+reward_content_idKey, _reward_content_id );
				}
			}
		}

		public int reward_num
		{
			get
			{
				return _reward_num; 
			}
			set
			{
				if(_reward_num != value)
				{
					_reward_num = value;
					GDEDataManager.SetInt( _key+"_"+reward_numKey, _reward_num );
				}
			}
		}

		public int normal_table
		{
			get
			{
				return _normal_table; 
			}
			set
			{
				if(_normal_table != value)
				{
					_normal_table = value;
					GDEDataManager.SetInt( _key+"_"+normal_tableKey, _normal_table );
				}
			}
		}

		public int time3_table
		{
			get
			{
				return _time3_table; 
			}
			set
			{
				if(_time3_table != value)
				{
					_time3_table = value;
					GDEDataManager.SetInt( _key+"_"+time3_tableKey, _time3_table );
				}
			}
		}

		public int video_table
		{
			get
			{
				return _video_table; 
			}
			set
			{
				if(_video_table != value)
				{
					_video_table = value;
					GDEDataManager.SetInt( _key+"_"+video_tableKey, _video_table );
				}
			}
		}


		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData( dataKey );
				return;
			}

			// The out arguments fill the backing fields directly, so no setter runs and nothing is
			// saved during loading.
			dict.TryGetInt( idKey, out _id );
			dict.TryGetInt( reward_content_idKey, out _reward_content_id );
			dict.TryGetInt( reward_numKey, out _reward_num );
			dict.TryGetInt( normal_tableKey, out _normal_table );
			dict.TryGetInt( time3_tableKey, out _time3_table );
			dict.TryGetInt( video_tableKey, out _video_table );
			// Saved values are read last so that they override the dictionary, with the dictionary
			// values as their fallbacks.
			LoadFromSavedData( dataKey );
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			// The field's current value is the fallback, so a field with nothing saved keeps the
			// value just loaded from the dictionary.
			_id = GDEDataManager.GetInt( _key+"_"+idKey , _id );
			_reward_content_id = GDEDataManager.GetInt( _key+"_"+reward_content_idKey , _reward_content_id );
			_reward_num = GDEDataManager.GetInt( _key+"_"+reward_numKey , _reward_num );
			_normal_table = GDEDataManager.GetInt( _key+"_"+normal_tableKey , _normal_table );
			_time3_table = GDEDataManager.GetInt( _key+"_"+time3_tableKey , _time3_table );
			_video_table = GDEDataManager.GetInt( _key+"_"+video_tableKey , _video_table );
		}

		public void Reset_id()
		{
			// Restores the stored default for id and refreshes only id from the dictionary. Saved
			// data is not consulted, and the other five fields stay unchanged.
			GDEDataManager.ResetToDefault( _key, idKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  idKey, out _id );
		} 
		public void Reset_reward_content_id()
		{
			GDEDataManager.ResetToDefault( _key, reward_content_idKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  reward_content_idKey, out _reward_content_id );
		} 
		public void Reset_reward_num()
		{
			GDEDataManager.ResetToDefault( _key, reward_numKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  reward_numKey, out _reward_num );
		} 
		public void Reset_normal_table()
		{
			GDEDataManager.ResetToDefault( _key, normal_tableKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  normal_tableKey, out _normal_table );
		} 
		public void Reset_time3_table()
		{
			GDEDataManager.ResetToDefault( _key, time3_tableKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  time3_tableKey, out _time3_table );
		} 
		public void Reset_video_table()
		{
			GDEDataManager.ResetToDefault( _key, video_tableKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  video_tableKey, out _video_table );
		} 
		public void ResetAll()
		{
				// All six fields are reset before one LoadFromDict call reloads them together.
				// That reload includes the saved-data pass, so any value still saved reappears.
				GDEDataManager.ResetToDefault( _key, idKey );
				GDEDataManager.ResetToDefault( _key, reward_content_idKey );
				GDEDataManager.ResetToDefault( _key, reward_numKey );
				GDEDataManager.ResetToDefault( _key, normal_tableKey );
				GDEDataManager.ResetToDefault( _key, time3_tableKey );
				GDEDataManager.ResetToDefault( _key, video_tableKey );
				Dictionary<string, object> dict;
				GDEDataManager.Get( _key, out dict );
				LoadFromDict( _key, dict );
		}
	}
}
