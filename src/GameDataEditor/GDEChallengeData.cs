/*
 * Holds one challenge record of five ints, a name string and a petId int list, synced with
 * GDEDataManager under keys built as _key + "_" + field name. Loading runs in two stages:
 * LoadFromDict fills fields from a dictionary, then LoadFromSavedData assigns each field what the
 * manager returns, passing the current value along. Scalar setters persist on change, while petId
 * persists only through Set_petId. Each Reset_ method resets one stored entry and rereads that
 * field, and ResetAll resets all seven before reloading.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEChallengeData : IGDEData
	{
		private int _id;
		private int _limit;
		private int _promote;
		private int _unlock;
		private int _enemy_id;
		private string _name;
		/// <summary>
		/// Public field, so adding or removing ids is not saved until Set_petId runs.
		/// </summary>
		public List<int> petId;

		public GDEChallengeData()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// The key given here prefixes every saved entry; for example, key "c3" stores limit under
		/// "c3_limit".
		/// </summary>
		public GDEChallengeData( string key )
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
				// The inequality check skips the manager call when the value is unchanged, so
				// assigning the same id twice writes only once.
				if( _id != value )
				{
					_id = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeData.idKey, _id );
				}
			}
		}
		public int limit
		{
			get
			{
				return _limit;
			}
			set
			{
				if( _limit != value )
				{
					_limit = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeData.limitKey, _limit );
				}
			}
		}
		public int promote
		{
			get
			{
				return _promote;
			}
			set
			{
				if( _promote != value )
				{
					_promote = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeData.promoteKey, _promote );
				}
			}
		}
		public int unlock
		{
			get
			{
				return _unlock;
			}
			set
			{
				if( _unlock != value )
				{
					_unlock = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeData.unlockKey, _unlock );
				}
			}
		}
		public int enemy_id
		{
			get
			{
				return _enemy_id;
			}
			set
			{
				if( _enemy_id != value )
				{
					_enemy_id = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeData.enemy_idKey, _enemy_id );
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
				// String != compares contents, so assigning an equal but separate string does not
				// trigger a SetString call.
				if( _name != value )
				{
					_name = value;
					GDEDataManager.SetString( _key + "_" + GDEChallengeData.nameKey, _name );
				}
			}
		}
		/// <summary>
		/// Saves the list as it stands at call time; later edits to petId need another call.
		/// </summary>
		public void Set_petId()
		{
			GDEDataManager.SetIntList( _key + "_" + GDEChallengeData.petIdKey, petId );
		}

		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;

			// With no dictionary, the fields' current values are what LoadFromSavedData passes to
			// the manager.
			if( dict == null )
			{
				LoadFromSavedData( dataKey );
			}
			else
			{
				dict.TryGetInt( GDEChallengeData.idKey, out _id );
				dict.TryGetInt( GDEChallengeData.limitKey, out _limit );
				dict.TryGetInt( GDEChallengeData.promoteKey, out _promote );
				dict.TryGetInt( GDEChallengeData.unlockKey, out _unlock );
				dict.TryGetInt( GDEChallengeData.enemy_idKey, out _enemy_id );
				dict.TryGetString( GDEChallengeData.nameKey, out _name );
				dict.TryGetIntList( GDEChallengeData.petIdKey, out petId );
				// Runs last so saved values are read after, and keyed by, the dataKey just
				// assigned.
				LoadFromSavedData( dataKey );
			}
		}

		/// <summary>
		/// Sets _key first because every lookup key below is built from it.
		/// </summary>
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_id = GDEDataManager.GetInt( _key + "_" + GDEChallengeData.idKey, _id );
			_limit = GDEDataManager.GetInt( _key + "_" + GDEChallengeData.limitKey, _limit );
			_promote = GDEDataManager.GetInt( _key + "_" + GDEChallengeData.promoteKey, _promote );
			_unlock = GDEDataManager.GetInt( _key + "_" + GDEChallengeData.unlockKey, _unlock );
			_enemy_id = GDEDataManager.GetInt( _key + "_" + GDEChallengeData.enemy_idKey, _enemy_id );
			_name = GDEDataManager.GetString( _key + "_" + GDEChallengeData.nameKey, _name );
			petId = GDEDataManager.GetIntList( _key + "_" + GDEChallengeData.petIdKey, petId );
		}


		public void Reset_id()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeData.idKey, out _id );
		}

		public void Reset_limit()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.limitKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeData.limitKey, out _limit );
		}

		public void Reset_promote()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.promoteKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeData.promoteKey, out _promote );
		}

		public void Reset_unlock()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.unlockKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeData.unlockKey, out _unlock );
		}

		public void Reset_enemy_id()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.enemy_idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeData.enemy_idKey, out _enemy_id );
		}

		public void Reset_name()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.nameKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			// Reads from the dictionary returned by Get, not from saved data, so _name reflects
			// whatever that dictionary holds for "name".
			dict.TryGetString( GDEChallengeData.nameKey, out _name );
		}

		public void Reset_petId()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeData.petIdKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetIntList( GDEChallengeData.petIdKey, out petId );
		}

		//
		// Reset all fields to default
		//
		public void ResetAll()
		{
			// All seven resets must run before Get and LoadFromDict, whose LoadFromSavedData pass
			// reads the reset entries.
			GDEDataManager.ResetToDefault( _key, idKey );
			GDEDataManager.ResetToDefault( _key, nameKey );
			GDEDataManager.ResetToDefault( _key, limitKey );
			GDEDataManager.ResetToDefault( _key, promoteKey );
			GDEDataManager.ResetToDefault( _key, unlockKey );
			GDEDataManager.ResetToDefault( _key, petIdKey );
			GDEDataManager.ResetToDefault( _key, enemy_idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		/// <summary>
		/// These names serve both as dictionary keys in LoadFromDict and as the suffix of saved
		/// keys.
		/// </summary>
		private static string idKey = "id";
		private static string limitKey = "limit";
		private static string promoteKey = "promote";
		private static string unlockKey = "unlock";
		private static string enemy_idKey = "enemy_id";
		private static string nameKey = "name";
		private static string petIdKey = "petId";
	}
}
