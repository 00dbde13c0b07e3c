//----------------------------
//  GDESkillData.cs
//----------------------------
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using GameDataEditor;

// Sheet Structure
//-------------------------------
//   id     name     icon     desc     start     remain     probability     mp     type     start_base     start_range     start_range_prob     start_anim_id     start_target     start_damage     start_count     start_count_prob
//-------------------------------
namespace GameDataEditor
{
    /// <summary>
    /// Holds one skill entry identified by _key, which is inherited rather than declared here. The
    /// twelve scalar values sit behind properties whose setters push each change to GDEDataManager,
    /// while the five int lists are public fields that reach GDEDataManager only through their Set_
    /// methods. Loading reads a definition dictionary first and then passes every field through
    /// GDEDataManager under a per-entry key; the Reset_ methods restore one value each and ResetAll
    /// restores all of them.
    /// </summary>
    public class GDESkillData : IGDEData
    {
        // CTOR
        public GDESkillData() 
          : this(String.Empty)
        { }
        
        /// <summary>
        /// Only records the key; nothing is loaded, so the ints stay 0 and the strings and lists
        /// stay null until LoadFromDict or LoadFromSavedData runs.
        /// </summary>
        public GDESkillData(string key)
        {
            _key = key;
        }
    	/// <summary>
    	/// The setter writes only when the value changes, under a key built from _key, an
    	/// underscore and the field name. With a _key of skill_3, setting id to 5 calls SetInt with
    	/// skill_3_id and 5, and setting 5 again makes no call. The other int properties below
    	/// follow the same pattern with their own key names.
    	/// </summary>
    	public int id
    	{
    		get { return _id; }
    		set { if (_id != value) { _id = value; GDEDataManager.SetInt(_key + "_" + idKey, _id); } }
    	}
    	public int start
    	{
    		get { return _start; }
    		set { if (_start != value) { _start = value; GDEDataManager.SetInt(_key + "_" + startKey, _start); } }
    	}
    	public int remain
    	{
    		get { return _remain; }
    		set { if (_remain != value) { _remain = value; GDEDataManager.SetInt(_key + "_" + remainKey, _remain); } }
    	}
    	public int probability
    	{
    		get { return _probability; }
    		set { if (_probability != value) { _probability = value; GDEDataManager.SetInt(_key + "_" + probabilityKey, _probability); } }
    	}
    	public int mp
    	{
    		get { return _mp; }
    		set { if (_mp != value) { _mp = value; GDEDataManager.SetInt(_key + "_" + mpKey, _mp); } }
    	}
    	public int type
    	{
    		get { return _type; }
    		set { if (_type != value) { _type = value; GDEDataManager.SetInt(_key + "_" + typeKey, _type); } }
    	}
    	public int start_base
    	{
    		get { return _start_base; }
    		set { if (_start_base != value) { _start_base = value; GDEDataManager.SetInt(_key + "_" + start_baseKey, _start_base); } }
    	}
    	public int start_anim_id
    	{
    		get { return _start_anim_id; }
    		set { if (_start_anim_id != value) { _start_anim_id = value; GDEDataManager.SetInt(_key + "_" + start_anim_idKey, _start_anim_id); } }
    	}
    	public int start_target
    	{
    		get { return _start_target; }
    		set { if (_start_target != value) { _start_target = value; GDEDataManager.SetInt(_key + "_" + start_targetKey, _start_target); } }
    	}
    	/// <summary>
    	/// The != test on strings compares contents, so assigning an equal string from elsewhere
    	/// makes no SetString call, while switching between null and any string does make one.
    	/// </summary>
    	public string name
    	{
    		get { return _name; }
    		set { if (_name != value) { _name = value; GDEDataManager.SetString(_key + "_" + nameKey, _name); } }
    	}
    	public string desc
    	{
    		get { return _desc; }
    		set { if (_desc != value) { _desc = value; GDEDataManager.SetString(_key + "_" + descKey, _desc); } }
    	}
    	public string icon
    	{
    		get { return _icon; }
    		set { if (_icon != value) { _icon = value; GDEDataManager.SetString(_key + "_" + iconKey, _icon); } }
    	}
        /// <summary>
        /// These lists have no setter: adding to, editing or replacing one changes only this object
        /// until the matching Set_ method passes the current list to GDEDataManager.
        /// </summary>
        public List<int> start_range;
        public List<int> start_range_prob;
        public List<int> start_damage;
        public List<int> start_count;
        public List<int> start_count_prob;
        /// <summary>
        /// Passes whatever list start_range currently refers to, which is null on an instance that
        /// was never loaded or given a list.
        /// </summary>
        public void Set_start_range() { GDEDataManager.SetIntList(_key + "_" + start_rangeKey, start_range); }
        public void Set_start_range_prob() { GDEDataManager.SetIntList(_key + "_" + start_range_probKey, start_range_prob); }
        public void Set_start_damage() { GDEDataManager.SetIntList(_key + "_" + start_damageKey, start_damage); }
        public void Set_start_count() { GDEDataManager.SetIntList(_key + "_" + start_countKey, start_count); }
        public void Set_start_count_prob() { GDEDataManager.SetIntList(_key + "_" + start_count_probKey, start_count_prob); }
        /// <summary>
        /// Fills the fields from a definition dictionary and then runs LoadFromSavedData, which
        /// receives the values just read as the second argument of each Get call.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
        {
            // _key is set before the branch, so the null path, the full path, and any later setter
            // or Set_ call all build their keys from dataKey.
            _key = dataKey;
            // Without a dictionary no field is read here; only the saved-data pass runs, and it is
            // handed whatever the fields held before.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
    		// Fields are written directly instead of through the properties, so loading never
    		// triggers SetInt or SetString. Each TryGet call assigns its field through an out
    		// parameter, so a value left over from an earlier load is always replaced, never kept.
    		dict.TryGetInt(idKey, out _id);
    		dict.TryGetInt(startKey, out _start);
    		dict.TryGetInt(remainKey, out _remain);
    		dict.TryGetInt(probabilityKey, out _probability);
    		dict.TryGetInt(mpKey, out _mp);
    		dict.TryGetInt(typeKey, out _type);
    		dict.TryGetInt(start_baseKey, out _start_base);
    		dict.TryGetInt(start_anim_idKey, out _start_anim_id);
    		dict.TryGetInt(start_targetKey, out _start_target);
    		dict.TryGetString(nameKey, out _name);
    		dict.TryGetString(descKey, out _desc);
    		dict.TryGetString(iconKey, out _icon);
            // The list fields are reassigned the same way, so a reference to a list taken before
            // the load may no longer be the list this object holds.
            dict.TryGetIntList(start_rangeKey, out start_range);
            dict.TryGetIntList(start_range_probKey, out start_range_prob);
            dict.TryGetIntList(start_damageKey, out start_damage);
            dict.TryGetIntList(start_countKey, out start_count);
            dict.TryGetIntList(start_count_probKey, out start_count_prob);

            // This must follow the dictionary reads. The Get calls run last, so their results are
            // what the fields keep; reversing the order would let the dictionary overwrite them.
            LoadFromSavedData(dataKey);
        }

        /// <summary>
        /// Reads every field from GDEDataManager under _key, an underscore and the field name,
        /// passing the field's present value as the second argument. For a dataKey of skill_3, the
        /// mp read uses skill_3_mp. Called on its own, those second arguments are whatever the
        /// fields already held, which is 0 and null on a fresh instance.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _start = GDEDataManager.GetInt(_key + "_" + startKey, _start);
            _remain = GDEDataManager.GetInt(_key + "_" + remainKey, _remain);
            _probability = GDEDataManager.GetInt(_key + "_" + probabilityKey, _probability);
            _mp = GDEDataManager.GetInt(_key + "_" + mpKey, _mp);
            _type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
            _start_base = GDEDataManager.GetInt(_key + "_" + start_baseKey, _start_base);
            _start_anim_id = GDEDataManager.GetInt(_key + "_" + start_anim_idKey, _start_anim_id);
            _start_target = GDEDataManager.GetInt(_key + "_" + start_targetKey, _start_target);
            _name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
            _desc = GDEDataManager.GetString(_key + "_" + descKey, _desc);
            _icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
            start_range = GDEDataManager.GetIntList(_key + "_" + start_rangeKey, start_range);
            start_range_prob = GDEDataManager.GetIntList(_key + "_" + start_range_probKey, start_range_prob);
            start_damage = GDEDataManager.GetIntList(_key + "_" + start_damageKey, start_damage);
            start_count = GDEDataManager.GetIntList(_key + "_" + start_countKey, start_count);
            start_count_prob = GDEDataManager.GetIntList(_key + "_" + start_count_probKey, start_count_prob);
        }

        /// <summary>
        /// Asks GDEDataManager to reset the id entry for _key, then fetches the entry dictionary
        /// and reads id from it directly into the field. This skips the setter and its SetInt call.
        /// The other Reset_ methods repeat these three steps for their own field.
        /// </summary>
        public void Reset_id()
        {
            GDEDataManager.ResetToDefault(_key, idKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(idKey, out _id);
        }
        public void Reset_start()
        {
            GDEDataManager.ResetToDefault(_key, startKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(startKey, out _start);
        }
        public void Reset_remain()
        {
            GDEDataManager.ResetToDefault(_key, remainKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(remainKey, out _remain);
        }
        public void Reset_probability()
        {
            GDEDataManager.ResetToDefault(_key, probabilityKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(probabilityKey, out _probability);
        }
        public void Reset_mp()
        {
            GDEDataManager.ResetToDefault(_key, mpKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(mpKey, out _mp);
        }
        public void Reset_type()
        {
            GDEDataManager.ResetToDefault(_key, typeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(typeKey, out _type);
        }
        public void Reset_start_base()
        {
            GDEDataManager.ResetToDefault(_key, start_baseKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(start_baseKey, out _start_base);
        }
        public void Reset_start_anim_id()
        {
            GDEDataManager.ResetToDefault(_key, start_anim_idKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(start_anim_idKey, out _start_anim_id);
        }
        public void Reset_start_target()
        {
            GDEDataManager.ResetToDefault(_key, start_targetKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(start_targetKey, out _start_target);
        }
        /// <summary>
        /// Same three steps for a string field, read with TryGetString, so the field may become
        /// null if the dictionary read yields that.
        /// </summary>
        public void Reset_name()
        {
            GDEDataManager.ResetToDefault(_key, nameKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nameKey, out _name);
        }
        public void Reset_desc()
        {
            GDEDataManager.ResetToDefault(_key, descKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(descKey, out _desc);
        }
        public void Reset_icon()
        {
            GDEDataManager.ResetToDefault(_key, iconKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(iconKey, out _icon);
        }
        /// <summary>
        /// Reassigns the list field from the dictionary, so edits to the previous list that were
        /// never passed on through Set_start_range are no longer reachable through start_range.
        /// </summary>
        public void Reset_start_range()
        {
            GDEDataManager.ResetToDefault(_key, start_rangeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(start_rangeKey, out start_range);
        }
        public void Reset_start_range_prob()
        {
            GDEDataManager.ResetToDefault(_key, start_range_probKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(start_range_probKey, out start_range_prob);
        }
        public void Reset_start_damage()
        {
            GDEDataManager.ResetToDefault(_key, start_damageKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(start_damageKey, out start_damage);
        }
        public void Reset_start_count()
        {
            GDEDataManager.ResetToDefault(_key, start_countKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(start_countKey, out start_count);
        }
        public void Reset_start_count_prob()
        {
            GDEDataManager.ResetToDefault(_key, start_count_probKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(start_count_probKey, out start_count_prob);
        }
        /// <summary>
        /// Resets all seventeen keys in GDEDataManager, then reloads the whole entry through
        /// LoadFromDict. As a result, every field is read again, first from the dictionary and then
        /// from GDEDataManager.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, nameKey);
            GDEDataManager.ResetToDefault(_key, descKey);
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, startKey);
            GDEDataManager.ResetToDefault(_key, remainKey);
            GDEDataManager.ResetToDefault(_key, probabilityKey);
            GDEDataManager.ResetToDefault(_key, mpKey);
            GDEDataManager.ResetToDefault(_key, typeKey);
            GDEDataManager.ResetToDefault(_key, start_baseKey);
            GDEDataManager.ResetToDefault(_key, start_anim_idKey);
            GDEDataManager.ResetToDefault(_key, start_rangeKey);
            GDEDataManager.ResetToDefault(_key, start_range_probKey);
            GDEDataManager.ResetToDefault(_key, start_targetKey);
            GDEDataManager.ResetToDefault(_key, start_damageKey);
            GDEDataManager.ResetToDefault(_key, start_countKey);
            GDEDataManager.ResetToDefault(_key, start_count_probKey);
            // If Get leaves dict null, LoadFromDict skips the dictionary and runs only
            // LoadFromSavedData.
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }

        // Member Variables
        //-------------------------------
        private int _id;
        /// <summary>
        /// Backing fields for the scalar properties. The load and Reset_ methods write them
        /// directly, which bypasses the setters' change check and write-through.
        /// </summary>
        private int _start;
        private int _remain;
        private int _probability;
        private int _mp;
        private int _type;
        private int _start_base;
        private int _start_anim_id;
        private int _start_target;
        private string _name;
        private string _desc;
        private string _icon;

        // Key Names
        //-------------------------------
			private static string idKey = "id";
			/// <summary>
			/// Each name is both the key looked up in the entry dictionary and the suffix joined to
			/// _key with an underscore for GDEDataManager calls, so changing one changes both
			/// lookups.
			/// </summary>
			private static string startKey = "start";
			private static string remainKey = "remain";
			private static string probabilityKey = "probability";
			private static string mpKey = "mp";
			private static string typeKey = "type";
			private static string start_baseKey = "start_base";
			private static string start_anim_idKey = "start_anim_id";
			private static string start_targetKey = "start_target";
			private static string nameKey = "name";
			private static string descKey = "desc";
			private static string iconKey = "icon";
			private static string start_rangeKey = "start_range";
			private static string start_range_probKey = "start_range_prob";
			private static string start_damageKey = "start_damage";
			private static string start_countKey = "start_count";
			private static string start_count_probKey = "start_count_prob";
    }
}
