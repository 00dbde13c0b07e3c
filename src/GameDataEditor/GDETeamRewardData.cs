/*
 * Holds one team reward record of four ints stored under the key in _key. Loading reads the
 * definition dictionary first and then lets values saved in GDEDataManager override it. Each
 * setter saves its value at once under "<_key>_<field name>". Reset methods restore defaults in
 * the manager and re-read the values from the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
	public class GDETeamRewardData : IGDEData
	{
		public GDETeamRewardData() { _key = string.Empty; }	
		public GDETeamRewardData( string key ) { _key =  key; }	

		
		private int _id;
		private int _reward;
		private int _count;
		private int _member;

		
		static string idKey="id";
		static string rewardKey="reward";
		static string countKey="count";
		static string memberKey="member";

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

		public int reward
		{
			get
			{
				return _reward; 
			}
			set
			{
				// For example, with key "T2" and reward changing from 3 to 5, this calls
				// SetInt("T2_reward", 5). Assigning 5 a second time writes nothing.
				if(_reward != value)
				{
					_reward = value;
					GDEDataManager.SetInt( _key+"_"+rewardKey, _reward );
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
				if(_count != value)
				{
					_count = value;
					GDEDataManager.SetInt( _key+"_"+countKey, _count );
				}
			}
		}

		public int member
		{
			get
			{
				return _member; 
			}
			set
			{
				if(_member != value)
				{
					_member = value;
					GDEDataManager.SetInt( _key+"_"+memberKey, _member );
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

			// These reads go into the backing fields and not through the setters, so loading saves
			// nothing back.
			dict.TryGetInt( idKey, out _id );
			dict.TryGetInt( rewardKey, out _reward );
			dict.TryGetInt( countKey, out _count );
			dict.TryGetInt( memberKey, out _member );
			// Saved values are applied last so that they override the definition, and the
			// dictionary values act as the defaults.
			LoadFromSavedData( dataKey );
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			// If no value is saved under "<_key>_id", the fallback argument keeps the id just read
			// from the dictionary.
			_id = GDEDataManager.GetInt( _key+"_"+idKey , _id );
			_reward = GDEDataManager.GetInt( _key+"_"+rewardKey , _reward );
			_count = GDEDataManager.GetInt( _key+"_"+countKey , _count );
			_member = GDEDataManager.GetInt( _key+"_"+memberKey , _member );
		}

		public void Reset_id()
		{
			// Only reward-free fields are untouched here: this restores the default for id alone
			// and re-reads id from the dictionary, not from saved data.
			GDEDataManager.ResetToDefault( _key, idKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  idKey, out _id );
		} 
		public void Reset_reward()
		{
			GDEDataManager.ResetToDefault( _key, rewardKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  rewardKey, out _reward );
		} 
		public void Reset_count()
		{
			GDEDataManager.ResetToDefault( _key, countKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  countKey, out _count );
		} 
		public void Reset_member()
		{
			GDEDataManager.ResetToDefault( _key, memberKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict ); 
			dict.TryGetInt(  memberKey, out _member );
		} 
		public void ResetAll()
		{
				// All four fields are reset first, and then one LoadFromDict call reloads them
				// together.
				GDEDataManager.ResetToDefault( _key, idKey );
				GDEDataManager.ResetToDefault( _key, rewardKey );
				GDEDataManager.ResetToDefault( _key, countKey );
				GDEDataManager.ResetToDefault( _key, memberKey );
				Dictionary<string, object> dict;
				GDEDataManager.Get( _key, out dict );
				LoadFromDict( _key, dict );
		}
	}
}
