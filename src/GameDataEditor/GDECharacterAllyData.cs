/*
 * Holds one record of eleven int, four string and four list fields, and mirrors writes into
 * GDEDataManager under keys built from the record key, an underscore and the field key. For
 * example, record key "ally_3" and field "cost" give "ally_3_cost". Loading runs in two passes:
 * LoadFromDict copies values from a definition dictionary, then LoadFromSavedData reassigns every
 * field from the manager, handing in the just-loaded value as the second argument. Scalar
 * properties write through on change, while the four public lists are stored only when their Set_
 * method is called. Reset_ methods call ResetToDefault and re-read the value from the record's
 * current dictionary.
 */
using System.Collections.Generic;
using GameDataEditor;
namespace GameDataEditor
{
	public class GDECharacterAllyData : IGDEData 
	{
		/// <summary>
		/// Each static key string names a field both in the definition dictionary and as the suffix
		/// of the manager key. Renaming one changes both lookups, so values already written under
		/// the old key are no longer read.
		/// </summary>
		private static string idKey = "id";
		private int _id;
		private static string mp_baseKey = "mp_base";
		private int _mp_base;
		private static string mp_gain_bonusKey = "mp_gain_bonus";
		private int _mp_gain_bonus;
		private static string unlock_levelKey = "unlock_level";
		private int _unlock_level;
		private static string promoteKey = "promote";
		private int _promote;
		private static string coupon_idKey = "coupon_id";
		private int _coupon_id;
		private static string costKey = "cost";
		private int _cost;
		private static string diamond_costKey = "diamond_cost";
		private int _diamond_cost;
		private static string tutorial_chapterKey = "tutorial_chapter";
		private int _tutorial_chapter;
		private static string Energy_Get_CubeKey = "Energy_Get_Cube";
		private int _Energy_Get_Cube;
		private static string link_sourceKey = "link_source";
		private int _link_source;
		private static string nameKey = "name";
		private string _name;
		private static string infoKey = "info";
		private string _info;
		private static string iconKey = "icon";
		private string _icon;
		private static string warningKey = "warning";
		private string _warning;
		private static string skill_idKey = "skill_id";
		/// <summary>
		/// The list fields have no property wrapper, so adding, removing or replacing elements
		/// changes only this object. Call the matching Set_ method (for example Set_skill_id) to
		/// pass the list to GDEDataManager.
		/// </summary>
		public List<int> skill_id;
		private static string piece_idKey = "piece_id";
		public List<int> piece_id;
		private static string collect_levelsKey = "collect_levels";
		public List<int> collect_levels;
		private static string promote_ScaleKey = "promote_Scale";
		public List<float> promote_Scale;
		

		/// <summary>
		/// Leaves the record key empty, so a setter used before LoadFromDict or LoadFromSavedData
		/// writes under keys like "_id" (empty string + "_" + "id").
		/// </summary>
		public GDECharacterAllyData()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// Stores the key but loads nothing. Fields keep their type defaults (0 or null) until one
		/// of the load methods runs.
		/// </summary>
		public GDECharacterAllyData(string key)
		{
			 _key = key;
		}

		// Properties
		public int id
		{
			get { return _id; }
			set
			{
				// Writes only on an actual change, so assigning the current value makes no manager
				// call. For example, setting id to 0 right after construction writes nothing.
				if( _id != value ) 
				{
					_id = value;
					GDEDataManager.SetInt(_key + "_" + idKey, _id);
				}
			}
		}

		public int mp_base
		{
			get { return _mp_base; }
			set
			{
				if( _mp_base != value ) 
				{
					_mp_base = value;
					GDEDataManager.SetInt(_key + "_" + mp_baseKey, _mp_base);
				}
			}
		}

		public int mp_gain_bonus
		{
			get { return _mp_gain_bonus; }
			set
			{
				if( _mp_gain_bonus != value ) 
				{
					_mp_gain_bonus = value;
					GDEDataManager.SetInt(_key + "_" + mp_gain_bonusKey, _mp_gain_bonus);
				}
			}
		}

		public int unlock_level
		{
			get { return _unlock_level; }
			set
			{
				if( _unlock_level != value ) 
				{
					_unlock_level = value;
					GDEDataManager.SetInt(_key + "_" + unlock_levelKey, _unlock_level);
				}
			}
		}

		public int promote
		{
			get { return _promote; }
			set
			{
				if( _promote != value ) 
				{
					_promote = value;
					GDEDataManager.SetInt(_key + "_" + promoteKey, _promote);
				}
			}
		}

		public int coupon_id
		{
			get { return _coupon_id; }
			set
			{
				if( _coupon_id != value ) 
				{
					_coupon_id = value;
					GDEDataManager.SetInt(_key + "_" + coupon_idKey, _coupon_id);
				}
			}
		}

		public int cost
		{
			get { return _cost; }
			set
			{
				if( _cost != value ) 
				{
					_cost = value;
					GDEDataManager.SetInt(_key + "_" + costKey, _cost);
				}
			}
		}

		public int diamond_cost
		{
			get { return _diamond_cost; }
			set
			{
				if( _diamond_cost != value ) 
				{
					_diamond_cost = value;
					GDEDataManager.SetInt(_key + "_" + diamond_costKey, _diamond_cost);
				}
			}
		}

		public int tutorial_chapter
		{
			get { return _tutorial_chapter; }
			set
			{
				if( _tutorial_chapter != value ) 
				{
					_tutorial_chapter = value;
					GDEDataManager.SetInt(_key + "_" + tutorial_chapterKey, _tutorial_chapter);
				}
			}
		}

		public int Energy_Get_Cube
		{
			get { return _Energy_Get_Cube; }
			set
			{
				if( _Energy_Get_Cube != value ) 
				{
					_Energy_Get_Cube = value;
					GDEDataManager.SetInt(_key + "_" + Energy_Get_CubeKey, _Energy_Get_Cube);
				}
			}
		}

		public int link_source
		{
			get { return _link_source; }
			set
			{
				if( _link_source != value ) 
				{
					_link_source = value;
					GDEDataManager.SetInt(_key + "_" + link_sourceKey, _link_source);
				}
			}
		}

		public string name
		{
			get { return _name; }
			set
			{
				// String != compares contents, so assigning an equal string held in a different
				// instance does not write. Assigning null over a non-null value does write.
				if( _name != value ) 
				{
					_name = value;
					GDEDataManager.SetString(_key + "_" + nameKey, _name);
				}
			}
		}

		public string info
		{
			get { return _info; }
			set
			{
				if( _info != value ) 
				{
					_info = value;
					GDEDataManager.SetString(_key + "_" + infoKey, _info);
				}
			}
		}

		public string icon
		{
			get { return _icon; }
			set
			{
				if( _icon != value ) 
				{
					_icon = value;
					GDEDataManager.SetString(_key + "_" + iconKey, _icon);
				}
			}
		}

		public string warning
		{
			get { return _warning; }
			set
			{
				if( _warning != value ) 
				{
					_warning = value;
					GDEDataManager.SetString(_key + "_" + warningKey, _warning);
				}
			}
		}

		/// <summary>
		/// Stores the whole skill_id list under the record key + "_skill_id". Call this after
		/// editing the list, because in-place edits pass through no setter.
		/// </summary>
		public void Set_skill_id()
		{
			GDEDataManager.SetIntList(_key + "_" + skill_idKey, skill_id);
		}

		public void Set_piece_id()
		{
			GDEDataManager.SetIntList(_key + "_" + piece_idKey, piece_id);
		}

		public void Set_collect_levels()
		{
			GDEDataManager.SetIntList(_key + "_" + collect_levelsKey, collect_levels);
		}

		public void Set_promote_Scale()
		{
			GDEDataManager.SetFloatList(_key + "_" + promote_ScaleKey, promote_Scale);
		}

		// Load
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			// The key is stored first so that LoadFromSavedData and later setters address this
			// record, even on the null-dictionary path.
			_key = dataKey;
			// With no dictionary, fields keep their current values and only the saved-data pass
			// runs.
			if (dict == null)
			{
				LoadFromSavedData( dataKey );
				return;
			}

		 	// Definition values are read first, straight into the backing fields, so no setter
		 	// fires and nothing is written back during loading.
		 	dict.TryGetInt( idKey, out _id );
		 	dict.TryGetInt( mp_baseKey, out _mp_base );
		 	dict.TryGetInt( mp_gain_bonusKey, out _mp_gain_bonus );
		 	dict.TryGetInt( unlock_levelKey, out _unlock_level );
		 	dict.TryGetInt( promoteKey, out _promote );
		 	dict.TryGetInt( coupon_idKey, out _coupon_id );
		 	dict.TryGetInt( costKey, out _cost );
		 	dict.TryGetInt( diamond_costKey, out _diamond_cost );
		 	dict.TryGetInt( tutorial_chapterKey, out _tutorial_chapter );
		 	dict.TryGetInt( Energy_Get_CubeKey, out _Energy_Get_Cube );
		 	dict.TryGetInt( link_sourceKey, out _link_source );
		 	dict.TryGetString( nameKey, out _name );
		 	dict.TryGetString( infoKey, out _info );
		 	dict.TryGetString( iconKey, out _icon );
		 	dict.TryGetString( warningKey, out _warning );
		 	dict.TryGetIntList( skill_idKey, out skill_id );
		 	dict.TryGetIntList( piece_idKey, out piece_id );
		 	dict.TryGetIntList( collect_levelsKey, out collect_levels );
		 	dict.TryGetFloatList( promote_ScaleKey, out promote_Scale );
			
			// Must run after the dictionary pass, since it receives those values as its second
			// arguments. In the reverse order, the dictionary values would overwrite what the
			// manager returned.
			LoadFromSavedData( dataKey );
		}

		// Load From Save Data
		public override void LoadFromSavedData(string dataKey)
		{
			// Assigns all nineteen backing fields directly rather than through the properties, so
			// reloading triggers no SetInt or SetString write-backs.
			_key = dataKey;
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_mp_base = GDEDataManager.GetInt(_key + "_" + mp_baseKey, _mp_base);
			_mp_gain_bonus = GDEDataManager.GetInt(_key + "_" + mp_gain_bonusKey, _mp_gain_bonus);
			_unlock_level = GDEDataManager.GetInt(_key + "_" + unlock_levelKey, _unlock_level);
			_promote = GDEDataManager.GetInt(_key + "_" + promoteKey, _promote);
			_coupon_id = GDEDataManager.GetInt(_key + "_" + coupon_idKey, _coupon_id);
			_cost = GDEDataManager.GetInt(_key + "_" + costKey, _cost);
			_diamond_cost = GDEDataManager.GetInt(_key + "_" + diamond_costKey, _diamond_cost);
			_tutorial_chapter = GDEDataManager.GetInt(_key + "_" + tutorial_chapterKey, _tutorial_chapter);
			_Energy_Get_Cube = GDEDataManager.GetInt(_key + "_" + Energy_Get_CubeKey, _Energy_Get_Cube);
			_link_source = GDEDataManager.GetInt(_key + "_" + link_sourceKey, _link_source);
			_name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
			_info = GDEDataManager.GetString(_key + "_" + infoKey, _info);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
			_warning = GDEDataManager.GetString(_key + "_" + warningKey, _warning);
			// The list fields are replaced by the reference the manager returns. A list obtained
			// from this record before loading may therefore no longer be the one it holds.
			skill_id = GDEDataManager.GetIntList(_key + "_" + skill_idKey, skill_id);
			piece_id = GDEDataManager.GetIntList(_key + "_" + piece_idKey, piece_id);
			collect_levels = GDEDataManager.GetIntList(_key + "_" + collect_levelsKey, collect_levels);
			promote_Scale = GDEDataManager.GetFloatList(_key + "_" + promote_ScaleKey, promote_Scale);
		}

		// Reset Functions
		public void Reset_id()
		{
			// Resets only the id entry for this record, fetches the record's whole current
			// dictionary, and copies id alone back into its field. Other fields keep their
			// in-memory values.
			GDEDataManager.ResetToDefault(_key, idKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( idKey, out _id );
		}

		public void Reset_mp_base()
		{
			// Same reset, fetch and single-field re-read pattern as Reset_id, applied to mp_base.
			GDEDataManager.ResetToDefault(_key, mp_baseKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( mp_baseKey, out _mp_base );
		}

		public void Reset_mp_gain_bonus()
		{
			GDEDataManager.ResetToDefault(_key, mp_gain_bonusKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( mp_gain_bonusKey, out _mp_gain_bonus );
		}

		public void Reset_unlock_level()
		{
			GDEDataManager.ResetToDefault(_key, unlock_levelKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( unlock_levelKey, out _unlock_level );
		}

		public void Reset_promote()
		{
			GDEDataManager.ResetToDefault(_key, promoteKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( promoteKey, out _promote );
		}

		public void Reset_coupon_id()
		{
			GDEDataManager.ResetToDefault(_key, coupon_idKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( coupon_idKey, out _coupon_id );
		}

		public void Reset_cost()
		{
			GDEDataManager.ResetToDefault(_key, costKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( costKey, out _cost );
		}

		public void Reset_diamond_cost()
		{
			GDEDataManager.ResetToDefault(_key, diamond_costKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( diamond_costKey, out _diamond_cost );
		}

		public void Reset_tutorial_chapter()
		{
			GDEDataManager.ResetToDefault(_key, tutorial_chapterKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( tutorial_chapterKey, out _tutorial_chapter );
		}

		public void Reset_Energy_Get_Cube()
		{
			GDEDataManager.ResetToDefault(_key, Energy_Get_CubeKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( Energy_Get_CubeKey, out _Energy_Get_Cube );
		}

		public void Reset_link_source()
		{
			GDEDataManager.ResetToDefault(_key, link_sourceKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetInt( link_sourceKey, out _link_source );
		}

		public void Reset_name()
		{
			GDEDataManager.ResetToDefault(_key, nameKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	// String fields are re-read with TryGetString. Because the backing field is assigned
		 	// directly, nothing is written back to the manager.
		 	currentData.TryGetString( nameKey, out _name );
		}

		public void Reset_info()
		{
			GDEDataManager.ResetToDefault(_key, infoKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetString( infoKey, out _info );
		}

		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault(_key, iconKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetString( iconKey, out _icon );
		}

		public void Reset_warning()
		{
			GDEDataManager.ResetToDefault(_key, warningKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	currentData.TryGetString( warningKey, out _warning );
		}

		public void Reset_skill_id()
		{
			// Same pattern as the scalar resets, but the list field's reference is replaced by the
			// one read from the dictionary, so earlier references to the old list are detached.
			GDEDataManager.ResetToDefault(_key, skill_idKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );
		 	currentData.TryGetIntList( skill_idKey, out skill_id );
		}

		public void Reset_piece_id()
		{
			GDEDataManager.ResetToDefault(_key, piece_idKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );
		 	currentData.TryGetIntList( piece_idKey, out piece_id );
		}

		public void Reset_collect_levels()
		{
			GDEDataManager.ResetToDefault(_key, collect_levelsKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );
		 	currentData.TryGetIntList( collect_levelsKey, out collect_levels );
		}

		public void Reset_promote_Scale()
		{
			GDEDataManager.ResetToDefault(_key, promote_ScaleKey);

			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );
		 	// The float list is re-read with TryGetFloatList, matching how it was loaded and
		 	// stored with SetFloatList.
		 	currentData.TryGetFloatList( promote_ScaleKey, out promote_Scale );
		}

		
		public void ResetAll()
		{
			// Resets each of the nineteen field keys. All of these calls must come before Get so
			// that the fetched dictionary reflects every reset.
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, infoKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			GDEDataManager.ResetToDefault(_key, mp_baseKey);
			GDEDataManager.ResetToDefault(_key, mp_gain_bonusKey);
			GDEDataManager.ResetToDefault(_key, skill_idKey);
			GDEDataManager.ResetToDefault(_key, unlock_levelKey);
			GDEDataManager.ResetToDefault(_key, promoteKey);
			GDEDataManager.ResetToDefault(_key, promote_ScaleKey);
			GDEDataManager.ResetToDefault(_key, piece_idKey);
			GDEDataManager.ResetToDefault(_key, coupon_idKey);
			GDEDataManager.ResetToDefault(_key, costKey);
			GDEDataManager.ResetToDefault(_key, diamond_costKey);
			GDEDataManager.ResetToDefault(_key, warningKey);
			GDEDataManager.ResetToDefault(_key, tutorial_chapterKey);
			GDEDataManager.ResetToDefault(_key, collect_levelsKey);
			GDEDataManager.ResetToDefault(_key, Energy_Get_CubeKey);
			GDEDataManager.ResetToDefault(_key, link_sourceKey);


			Dictionary<string, object> currentData;
			GDEDataManager.Get( _key, out currentData );

		 	// Reloads through LoadFromDict rather than per-field reads, so the saved-data pass
		 	// also runs afterwards. If Get yields null, the dictionary pass is skipped and only
		 	// saved data is read.
		 	LoadFromDict( _key, currentData );
		}

		
	}
}
