/*
 * Represents one challenge quest with seven ints (id, type, two reward id/count pairs and a count)
 * and three strings, kept in step with GDEDataManager. LoadFromDict copies values from a
 * dictionary when one is given and then always calls LoadFromSavedData. That method rereads every
 * field from the manager under _key + "_" + field name, handing the current value along as the
 * second argument. Property setters write a single field back under that same key, and only when
 * the value differs. The Reset_ methods and ResetAll reset entries through the manager, then
 * reread fields from the dictionary Get returns.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEChallengeQuestData : IGDEData
	{
		private int _id;
		private int _type;
		private int _reward1_id;
		private int _reward1_count;
		private int _reward2_id;
		private int _reward2_count;
		private int _count;
		private string _name;
		private string _icon;
		private string _info;

		/// <summary>
		/// Leaves _key empty, so a setter used before any load writes under "_" + field name, such
		/// as "_count".
		/// </summary>
		public GDEChallengeQuestData()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// A key such as "q7" makes reward1_id save under "q7_reward1_id".
		/// </summary>
		public GDEChallengeQuestData( string key )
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
				// Equal values skip the write, so reassigning a loaded value does not touch saved
				// data.
				if( _id != value )
				{
					_id = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.idKey, _id );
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
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.typeKey, _type );
				}
			}
		}
		public int reward1_id
		{
			get
			{
				return _reward1_id;
			}
			set
			{
				// Each reward field is stored under its own key, so setting reward1_id to 5 writes
				// only "<key>_reward1_id" and leaves reward1_count as it was.
				if( _reward1_id != value )
				{
					_reward1_id = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.reward1_idKey, _reward1_id );
				}
			}
		}
		public int reward1_count
		{
			get
			{
				return _reward1_count;
			}
			set
			{
				if( _reward1_count != value )
				{
					_reward1_count = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.reward1_countKey, _reward1_count );
				}
			}
		}
		public int reward2_id
		{
			get
			{
				return _reward2_id;
			}
			set
			{
				if( _reward2_id != value )
				{
					_reward2_id = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.reward2_idKey, _reward2_id );
				}
			}
		}
		public int reward2_count
		{
			get
			{
				return _reward2_count;
			}
			set
			{
				if( _reward2_count != value )
				{
					_reward2_count = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.reward2_countKey, _reward2_count );
				}
			}
		}
		public int count
		{
			get
			{
				return _count;
			}
			set
			{
				if( _count != value )
				{
					_count = value;
					GDEDataManager.SetInt( _key + "_" + GDEChallengeQuestData.countKey, _count );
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
				// Compares string contents; setting name to null when it holds text counts as a
				// change and passes null to SetString.
				if( _name != value )
				{
					_name = value;
					GDEDataManager.SetString( _key + "_" + GDEChallengeQuestData.nameKey, _name );
				}
			}
		}
		public string icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if( _icon != value )
				{
					_icon = value;
					GDEDataManager.SetString( _key + "_" + GDEChallengeQuestData.iconKey, _icon );
				}
			}
		}
		public string info
		{
			get
			{
				return _info;
			}
			set
			{
				if( _info != value )
				{
					_info = value;
					GDEDataManager.SetString( _key + "_" + GDEChallengeQuestData.infoKey, _info );
				}
			}
		}

		/// <summary>
		/// Both branches end in LoadFromSavedData, so each field finally holds what GetInt or
		/// GetString returns, with the dictionary value only as its second argument.
		/// </summary>
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;

			if( dict == null )
			{
				LoadFromSavedData( dataKey );
			}
			else
			{
				// Dictionary reads go straight into the backing fields, bypassing the setters, so
				// loading never triggers a write back.
				dict.TryGetInt( GDEChallengeQuestData.idKey, out _id );
				dict.TryGetInt( GDEChallengeQuestData.typeKey, out _type );
				dict.TryGetInt( GDEChallengeQuestData.reward1_idKey, out _reward1_id );
				dict.TryGetInt( GDEChallengeQuestData.reward1_countKey, out _reward1_count );
				dict.TryGetInt( GDEChallengeQuestData.reward2_idKey, out _reward2_id );
				dict.TryGetInt( GDEChallengeQuestData.reward2_countKey, out _reward2_count );
				dict.TryGetInt( GDEChallengeQuestData.countKey, out _count );
				dict.TryGetString( GDEChallengeQuestData.nameKey, out _name );
				dict.TryGetString( GDEChallengeQuestData.iconKey, out _icon );
				dict.TryGetString( GDEChallengeQuestData.infoKey, out _info );
				// Called after the dictionary pass so the dictionary values are the ones handed to
				// the manager.
				LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			// _key is reassigned even when LoadFromDict just did so, because this method can also
			// be called on its own.
			_key = dataKey;

			// For example, with dataKey "q7" and _id 0 from the dictionary, this reads "q7_id" and
			// passes 0 as the second argument.
			_id = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.idKey, _id );
			_type = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.typeKey, _type );
			_reward1_id = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.reward1_idKey, _reward1_id );
			_reward1_count = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.reward1_countKey, _reward1_count );
			_reward2_id = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.reward2_idKey, _reward2_id );
			_reward2_count = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.reward2_countKey, _reward2_count );
			_count = GDEDataManager.GetInt( _key + "_" + GDEChallengeQuestData.countKey, _count );
			_name = GDEDataManager.GetString( _key + "_" + GDEChallengeQuestData.nameKey, _name );
			_icon = GDEDataManager.GetString( _key + "_" + GDEChallengeQuestData.iconKey, _icon );
			_info = GDEDataManager.GetString( _key + "_" + GDEChallengeQuestData.infoKey, _info );
		}


		public void Reset_id()
		{
			// The field itself is not changed by this call; the lines below reload it.
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			// Pulls the id from the record's dictionary rather than from saved data, unlike the
			// LoadFromSavedData step that ResetAll runs.
			dict.TryGetInt( GDEChallengeQuestData.idKey, out _id );
		}

		public void Reset_type()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.typeKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeQuestData.typeKey, out _type );
		}

		public void Reset_reward1_id()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.reward1_idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeQuestData.reward1_idKey, out _reward1_id );
		}

		public void Reset_reward1_count()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.reward1_countKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeQuestData.reward1_countKey, out _reward1_count );
		}

		public void Reset_reward2_id()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.reward2_idKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeQuestData.reward2_idKey, out _reward2_id );
		}

		public void Reset_reward2_count()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.reward2_countKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeQuestData.reward2_countKey, out _reward2_count );
		}

		public void Reset_count()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.countKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetInt( GDEChallengeQuestData.countKey, out _count );
		}

		public void Reset_name()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.nameKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetString( GDEChallengeQuestData.nameKey, out _name );
		}

		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.iconKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetString( GDEChallengeQuestData.iconKey, out _icon );
		}

		public void Reset_info()
		{
			GDEDataManager.ResetToDefault( _key, GDEChallengeQuestData.infoKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );

			dict.TryGetString( GDEChallengeQuestData.infoKey, out _info );
		}

		//
		// Reset all fields to default
		//
		public void ResetAll()
		{
			// Resets all ten fields, one entry each, before the single reload below.
			GDEDataManager.ResetToDefault( _key, idKey );
			GDEDataManager.ResetToDefault( _key, nameKey );
			GDEDataManager.ResetToDefault( _key, iconKey );
			GDEDataManager.ResetToDefault( _key, typeKey );
			GDEDataManager.ResetToDefault( _key, infoKey );
			GDEDataManager.ResetToDefault( _key, reward1_idKey );
			GDEDataManager.ResetToDefault( _key, reward1_countKey );
			GDEDataManager.ResetToDefault( _key, reward2_idKey );
			GDEDataManager.ResetToDefault( _key, reward2_countKey );
			GDEDataManager.ResetToDefault( _key, countKey );

			Dictionary<string, object> dict;
			// LoadFromDict then overlays saved entries, so after ResetAll the fields match what
			// the manager returns for each key.
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		/// <summary>
		/// These ten names are the dictionary keys and saved-key suffixes; renaming one changes
		/// where that field is read and written.
		/// </summary>
		private static string idKey = "id";
		private static string typeKey = "type";
		private static string reward1_idKey = "reward1_id";
		private static string reward1_countKey = "reward1_count";
		private static string reward2_idKey = "reward2_id";
		private static string reward2_countKey = "reward2_count";
		private static string countKey = "count";
		private static string nameKey = "name";
		private static string iconKey = "icon";
		private static string infoKey = "info";
	}
}
