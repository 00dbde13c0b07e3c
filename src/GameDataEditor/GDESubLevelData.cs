/*
 * Holds one sub-level record stored under the key in _key: an int id, a string idx, a GameObject
 * Grid and five int lists. LoadFromDict fills the fields from a definition dictionary and then
 * lets values saved in GDEDataManager override them. Each scalar setter saves its value at once
 * under "<_key>_<field name>", but the public lists are saved only when the matching Set_ method
 * is called. Reset_ methods restore one field's default in the manager and then re-read that field
 * from the record's dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDESubLevelData : IGDEData
	{
		public GDESubLevelData() { _key = string.Empty; }	
		/// <summary>
		/// The key is the prefix of every saved value name, so with key "L1", setting id stores it
		/// as "L1_id".
		/// </summary>
		public GDESubLevelData( string key ) { _key =  key; }	

		
		private int _id;
		private string _idx;
		private GameObject _Grid;
		/// <summary>
		/// These lists are plain public fields with no setter, so adding to or replacing one
		/// changes only this object until the matching Set_ method writes it to GDEDataManager.
		/// </summary>
		public List<int> targets;
		public List<int> t_counts;
		public List<int> limits;
		public List<int> l_counts;
		public List<int> drop;

		
		/// <summary>
		/// Each name is used twice: as the key into the definition dictionary and as the suffix of
		/// the saved value name. Renaming one breaks both lookups for data already stored.
		/// </summary>
		static string idKey="id";
		static string idxKey="idx";
		static string GridKey="Grid";
		static string targetsKey="targets";
		static string t_countsKey="t_counts";
		static string limitsKey="limits";
		static string l_countsKey="l_counts";
		static string dropKey="drop";

		public int id
		{
			get
			{
				return _id; 
			}
			set
			{
				// The manager is written only on a real change, so assigning the current value
				// again saves nothing.
				if(_id != value)
				{
					_id = value;
					GDEDataManager.SetInt( _key+"_"+idKey, _id );
				}
			}
		}

		public string idx
		{
			get
			{
				return _idx; 
			}
			set
			{
				if(_idx != value)
				{
					_idx = value;
					GDEDataManager.SetString( _key+"_"+idxKey, _idx );
				}
			}
		}

		public GameObject Grid
		{
			get
			{
				return _Grid; 
			}
			set
			{
				// For a GameObject, != uses Unity's overloaded comparison, so a destroyed object
				// compares equal to null.
				if(_Grid != value)
				{
					_Grid = value;
					GDEDataManager.SetGameObject( _key+"_"+GridKey, _Grid );
				}
			}
		}

		public void Set_targets()
		{
			GDEDataManager.SetIntList( _key+"_"+targetsKey, targets );
		} 
		public void Set_t_counts()
		{
			GDEDataManager.SetIntList( _key+"_"+t_countsKey, t_counts );
		} 
		public void Set_limits()
		{
			GDEDataManager.SetIntList( _key+"_"+limitsKey, limits );
		} 
		public void Set_l_counts()
		{
			GDEDataManager.SetIntList( _key+"_"+l_countsKey, l_counts );
		} 
		public void Set_drop()
		{
			GDEDataManager.SetIntList( _key+"_"+dropKey, drop );
		} 


		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData( dataKey );
				return;
			}

			// The out arguments write straight into the backing fields and bypass the setters, so
			// loading never triggers a save.
			dict.TryGetInt( idKey, out _id );
			dict.TryGetString( idxKey, out _idx );
			dict.TryGetGameObject( GridKey, out _Grid );
			dict.TryGetIntList( targetsKey, out targets );
			dict.TryGetIntList( t_countsKey, out t_counts );
			dict.TryGetIntList( limitsKey, out limits );
			dict.TryGetIntList( l_countsKey, out l_counts );
			dict.TryGetIntList( dropKey, out drop );
			// This runs after the dictionary reads so that saved values win, and the values just
			// read from the dictionary act as the fallbacks.
			LoadFromSavedData( dataKey );
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			// The current field is passed as the fallback, so a field with no saved value keeps
			// what it held, such as the dictionary value loaded just before.
			_id = GDEDataManager.GetInt( _key+"_"+idKey , _id );
			_idx = GDEDataManager.GetString( _key+"_"+idxKey , _idx );
			_Grid = GDEDataManager.GetGameObject( _key+"_"+GridKey , _Grid );
			targets = GDEDataManager.GetIntList( _key+"_"+targetsKey , targets );
			t_counts = GDEDataManager.GetIntList( _key+"_"+t_countsKey , t_counts );
			limits = GDEDataManager.GetIntList( _key+"_"+limitsKey , limits );
			l_counts = GDEDataManager.GetIntList( _key+"_"+l_countsKey , l_counts );
			drop = GDEDataManager.GetIntList( _key+"_"+dropKey , drop );
		}

		public void Reset_id()
		{
			// Restores the stored default for id only, then re-reads id from the record's
			// dictionary rather than from saved data. Other fields and any unsaved list edits stay
			// as they are.
			GDEDataManager.ResetToDefault( _key, idKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  idKey, out _id );
		} 
		public void Reset_idx()
		{
			GDEDataManager.ResetToDefault( _key, idxKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetString(  idxKey, out _idx );
		} 
		public void Reset_Grid()
		{
			GDEDataManager.ResetToDefault( _key, GridKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetGameObject(  GridKey, out _Grid );
		} 
		public void Reset_targets()
		{
			GDEDataManager.ResetToDefault( _key, targetsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetIntList(  targetsKey, out targets );
		} 
		public void Reset_t_counts()
		{
			GDEDataManager.ResetToDefault( _key, t_countsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetIntList(  t_countsKey, out t_counts );
		} 
		public void Reset_limits()
		{
			GDEDataManager.ResetToDefault( _key, limitsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetIntList(  limitsKey, out limits );
		} 
		public void Reset_l_counts()
		{
			GDEDataManager.ResetToDefault( _key, l_countsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetIntList(  l_countsKey, out l_counts );
		} 
		public void Reset_drop()
		{
			GDEDataManager.ResetToDefault( _key, dropKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetIntList(  dropKey, out drop );
		} 
		public void ResetAll()
		{
				GDEDataManager.ResetToDefault( _key, idKey );
				GDEDataManager.ResetToDefault( _key, idxKey );
				GDEDataManager.ResetToDefault( _key, targetsKey );
				GDEDataManager.ResetToDefault( _key, t_countsKey );
				GDEDataManager.ResetToDefault( _key, limitsKey );
				GDEDataManager.ResetToDefault( _key, l_countsKey );
				GDEDataManager.ResetToDefault( _key, GridKey );
				GDEDataManager.ResetToDefault( _key, dropKey );
				Dictionary<string, object> dict;
				GDEDataManager.Get( _key, out dict );
				// Reloading through LoadFromDict refreshes all eight fields in one pass, including
				// the saved-data pass that follows the dictionary reads.
				LoadFromDict( _key, dict );
		}
	}
}
