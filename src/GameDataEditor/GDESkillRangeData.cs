//----------------------------
//  GDESkillRangeData.cs
//----------------------------
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using GameDataEditor;

// Sheet Structure
//-------------------------------
//   id     type     range     range_prob
//-------------------------------
namespace GameDataEditor
{
    /// <summary>
    /// Holds one skill range entry. id and type are properties that push changes to GDEDataManager,
    /// while the range and range_prob lists are public fields that reach it only through Set_range
    /// and Set_range_prob. Loading reads the definition dictionary first, then the GDEDataManager
    /// values stored under _key.
    /// </summary>
    public class GDESkillRangeData : IGDEData
    {
        // CTOR
        public GDESkillRangeData() 
          : this(String.Empty)
        { }
        
        public GDESkillRangeData(string key)
        {
            _key = key;
        }
    	/// <summary>
    	/// The setter calls SetInt only when the value changes; with a _key of range_2, the store
    	/// key is range_2_id.
    	/// </summary>
    	public int id
    	{
    		get { return _id; }
    		set { if (_id != value) { _id = value; GDEDataManager.SetInt(_key + "_" + idKey, _id); } }
    	}
    	public int type
    	{
    		get { return _type; }
    		set { if (_type != value) { _type = value; GDEDataManager.SetInt(_key + "_" + typeKey, _type); } }
    	}
        /// <summary>
        /// Editing or replacing either list changes only this object until its Set_ method is
        /// called. Nothing here keeps the two lists the same length.
        /// </summary>
        public List<int> range;
        public List<int> range_prob;
        public void Set_range() { GDEDataManager.SetIntList(_key + "_" + rangeKey, range); }
        public void Set_range_prob() { GDEDataManager.SetIntList(_key + "_" + range_probKey, range_prob); }
        /// <summary>
        /// Dictionary values are written straight into the fields, bypassing the setters, and a
        /// null dictionary skips directly to LoadFromSavedData.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
        {
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
    		dict.TryGetInt(idKey, out _id);
    		dict.TryGetInt(typeKey, out _type);
            dict.TryGetIntList(rangeKey, out range);
            dict.TryGetIntList(range_probKey, out range_prob);

            // Runs last so the values returned by GDEDataManager are the ones the fields keep.
            LoadFromSavedData(dataKey);
        }

        /// <summary>
        /// Each read passes the field's current value as the second argument; for a dataKey of
        /// range_2, the reads use range_2_id, range_2_type, range_2_range and range_2_range_prob.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
            range = GDEDataManager.GetIntList(_key + "_" + rangeKey, range);
            range_prob = GDEDataManager.GetIntList(_key + "_" + range_probKey, range_prob);
        }

        public void Reset_id()
        {
            GDEDataManager.ResetToDefault(_key, idKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(idKey, out _id);
        }
        public void Reset_type()
        {
            GDEDataManager.ResetToDefault(_key, typeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(typeKey, out _type);
        }
        /// <summary>
        /// The list is reassigned from the dictionary, so unsent edits to the old list are no
        /// longer reachable through range.
        /// </summary>
        public void Reset_range()
        {
            GDEDataManager.ResetToDefault(_key, rangeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(rangeKey, out range);
        }
        public void Reset_range_prob()
        {
            GDEDataManager.ResetToDefault(_key, range_probKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(range_probKey, out range_prob);
        }
        /// <summary>
        /// Resets all four keys, then reloads every field through LoadFromDict, which falls back to
        /// the saved-data pass alone if Get leaves dict null.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, typeKey);
            GDEDataManager.ResetToDefault(_key, rangeKey);
            GDEDataManager.ResetToDefault(_key, range_probKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }

        // Member Variables
        //-------------------------------
        private int _id;
        private int _type;

        // Key Names
        //-------------------------------
			private static string idKey = "id";
			/// <summary>
			/// Each name is both the dictionary key and the suffix after _key and an underscore for
			/// GDEDataManager.
			/// </summary>
			private static string typeKey = "type";
			private static string rangeKey = "range";
			private static string range_probKey = "range_prob";
    }
}
