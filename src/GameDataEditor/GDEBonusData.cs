/*
 * Mirrors one bonus record keyed by _key, holding two ints and two int lists, and keeps it in step
 * with GDEDataManager. LoadFromDict takes base values from a dictionary, then LoadFromSavedData
 * rereads each field under _key + "_" + field name. Int setters write through at once, while the
 * lists are written only by their Set_ methods. Each Reset_ method resets one stored entry and
 * rereads that field.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEBonusData : IGDEData
	{
		private int _id;
		private int _type;
		/// <summary>
		/// Public lists: editing them changes nothing saved until Set_reward_content_id or
		/// Set_reward_num is called.
		/// </summary>
		public List<int> reward_content_id;
		public List<int> reward_num;

		public GDEBonusData()
		{
			_key = string.Empty;
		}

		public GDEBonusData( string key )
		{
			_key = key;
		}

		public int id
		{
			get
			{
				return _id;
			}
			set
			{
				// Writes only on change; with _key "bonus1" this stores under "bonus1_id", and
				// with the parameterless constructor's empty key it stores under "_id".
				if( _id != value )
				{
					_id = value;
					GDEDataManager.SetInt( _key + "_" + GDEBonusData.idKey, _id );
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
				if( _type != value )
				{
					_type = value;
					GDEDataManager.SetInt( _key + "_" + GDEBonusData.typeKey, _type );
				}
			}
		}
		public void Set_reward_content_id()
		{
			GDEDataManager.SetIntList( _key + "_" + GDEBonusData.reward_content_idKey, reward_content_id );
		}
		public void Set_reward_num()
		{
			GDEDataManager.SetIntList( _key + "_" + GDEBonusData.reward_numKey, reward_num );
		}

		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;

			if( dict == null )
			{
				LoadFromSavedData( dataKey );
			}
			else
			{
				// Dictionary values are read first so that they become the second argument to each
				// GetInt call in LoadFromSavedData.
				dict.TryGetInt( GDEBonusData.idKey, out _id );
				dict.TryGetInt( GDEBonusData.typeKey, out _type );
				dict.TryGetIntList( GDEBonusData.reward_content_idKey, out reward_content_id );
				dict.TryGetIntList( GDEBonusData.reward_numKey, out reward_num );
				LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_id = GDEDataManager.GetInt( _key + "_" + GDEBonusData.idKey, _id );
			_type = GDEDataManager.GetInt( _key + "_" + GDEBonusData.typeKey, _type );
			reward_content_id = GDEDataManager.GetIntList( _key + "_" + GDEBonusData.reward_content_idKey, reward_content_id );
			reward_num = GDEDataManager.GetIntList( _key + "_" + GDEBonusData.reward_numKey, reward_num );
		}


		/// <summary>
		/// Resets the stored entry, then rereads _id from the dictionary Get returns; unlike
		/// ResetAll, this does not reread saved data.
		/// </summary>
		public void Reset_id()
		{
			GDEDataManager.ResetToDefault( _key, GDEBonusData.idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEBonusData.idKey, out _id );
		}

		public void Reset_type()
		{
			GDEDataManager.ResetToDefault( _key, GDEBonusData.typeKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEBonusData.typeKey, out _type );
		}

		public void Reset_reward_content_id()
		{
			GDEDataManager.ResetToDefault( _key, GDEBonusData.reward_content_idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetIntList( GDEBonusData.reward_content_idKey, out reward_content_id );
		}

		public void Reset_reward_num()
		{
			GDEDataManager.ResetToDefault( _key, GDEBonusData.reward_numKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetIntList( GDEBonusData.reward_numKey, out reward_num );
		}

		//
		// Reset all fields to default
		//
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, idKey );
			GDEDataManager.ResetToDefault( _key, typeKey );
			GDEDataManager.ResetToDefault( _key, reward_content_idKey );
			GDEDataManager.ResetToDefault( _key, reward_numKey );

			// The reload must follow all four resets so LoadFromDict sees the restored state.
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		private static string idKey = "id";
		private static string typeKey = "type";
		private static string reward_content_idKey = "reward_content_id";
		private static string reward_numKey = "reward_num";
	}
}
