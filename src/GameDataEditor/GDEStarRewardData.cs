//----------------------------
//  GDEStarRewardData.cs
//----------------------------
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using GameDataEditor;

// Sheet Structure
//-------------------------------
//   reward_id     star_num     rewards_id     rewards_count
//-------------------------------
namespace GameDataEditor
{
    /// <summary>
    /// Holds one star reward entry. reward_id and star_num are properties that push changes to
    /// GDEDataManager, while rewards_id and rewards_count are public lists that reach it only
    /// through their Set_ methods. Loading reads the definition dictionary first and then the
    /// values stored under _key.
    /// </summary>
    public class GDEStarRewardData : IGDEData
    {
        // CTOR
        public GDEStarRewardData() 
          : this(String.Empty)
        { }
        
        public GDEStarRewardData(string key)
        {
            _key = key;
        }
    	/// <summary>
    	/// The setter calls SetInt only on a change; with a _key of star_4, setting reward_id uses
    	/// the key star_4_reward_id.
    	/// </summary>
    	public int reward_id
    	{
    		get { return _reward_id; }
    		set { if (_reward_id != value) { _reward_id = value; GDEDataManager.SetInt(_key + "_" + reward_idKey, _reward_id); } }
    	}
    	public int star_num
    	{
    		get { return _star_num; }
    		set { if (_star_num != value) { _star_num = value; GDEDataManager.SetInt(_key + "_" + star_numKey, _star_num); } }
    	}
        /// <summary>
        /// The two lists are stored, loaded and reset separately. Nothing here keeps their lengths
        /// equal or ties an item in one to the same index in the other.
        /// </summary>
        public List<int> rewards_id;
        public List<int> rewards_count;
        public void Set_rewards_id() { GDEDataManager.SetIntList(_key + "_" + rewards_idKey, rewards_id); }
        public void Set_rewards_count() { GDEDataManager.SetIntList(_key + "_" + rewards_countKey, rewards_count); }
        /// <summary>
        /// Writes dictionary values directly into the fields, bypassing the setters; with a null
        /// dictionary only the saved-data pass runs.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
        {
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
    		dict.TryGetInt(reward_idKey, out _reward_id);
    		dict.TryGetInt(star_numKey, out _star_num);
            dict.TryGetIntList(rewards_idKey, out rewards_id);
            dict.TryGetIntList(rewards_countKey, out rewards_count);

            // Runs after the dictionary reads so the GDEDataManager results are the ones the
            // fields keep.
            LoadFromSavedData(dataKey);
        }

        /// <summary>
        /// For a dataKey of star_4, the four reads use star_4_reward_id, star_4_star_num,
        /// star_4_rewards_id and star_4_rewards_count, each passed the field's current value.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _reward_id = GDEDataManager.GetInt(_key + "_" + reward_idKey, _reward_id);
            _star_num = GDEDataManager.GetInt(_key + "_" + star_numKey, _star_num);
            rewards_id = GDEDataManager.GetIntList(_key + "_" + rewards_idKey, rewards_id);
            rewards_count = GDEDataManager.GetIntList(_key + "_" + rewards_countKey, rewards_count);
        }

        public void Reset_reward_id()
        {
            GDEDataManager.ResetToDefault(_key, reward_idKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(reward_idKey, out _reward_id);
        }
        public void Reset_star_num()
        {
            GDEDataManager.ResetToDefault(_key, star_numKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(star_numKey, out _star_num);
        }
        /// <summary>
        /// Reassigns rewards_id from the dictionary, so edits to the previous list not yet passed
        /// through Set_rewards_id are no longer reachable through it.
        /// </summary>
        public void Reset_rewards_id()
        {
            GDEDataManager.ResetToDefault(_key, rewards_idKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(rewards_idKey, out rewards_id);
        }
        public void Reset_rewards_count()
        {
            GDEDataManager.ResetToDefault(_key, rewards_countKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(rewards_countKey, out rewards_count);
        }
        /// <summary>
        /// Resets all four keys, then reloads every field through LoadFromDict, which skips the
        /// dictionary reads if Get leaves dict null.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, reward_idKey);
            GDEDataManager.ResetToDefault(_key, star_numKey);
            GDEDataManager.ResetToDefault(_key, rewards_idKey);
            GDEDataManager.ResetToDefault(_key, rewards_countKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }

        // Member Variables
        //-------------------------------
        private int _reward_id;
        private int _star_num;

        // Key Names
        //-------------------------------
			private static string reward_idKey = "reward_id";
			private static string star_numKey = "star_num";
			private static string rewards_idKey = "rewards_id";
			private static string rewards_countKey = "rewards_count";
    }
}
