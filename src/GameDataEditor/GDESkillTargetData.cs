//----------------------------
//  GDESkillTargetData.cs
//----------------------------
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using GameDataEditor;

// Sheet Structure
//-------------------------------
//   id     type     value     include_self     disable_row
//-------------------------------
namespace GameDataEditor
{
    /// <summary>
    /// Holds one skill target entry. include_self, id and type are properties that push changes to
    /// GDEDataManager, while the value and disable_row lists reach it only through their Set_
    /// methods. Loading reads the definition dictionary first, then the values stored under _key.
    /// </summary>
    public class GDESkillTargetData : IGDEData
    {
        // CTOR
        public GDESkillTargetData() 
          : this(String.Empty)
        { }
        
        public GDESkillTargetData(string key)
        {
            _key = key;
        }
    	/// <summary>
    	/// Calls SetBool only when the flag actually flips; with a _key of target_1, setting it to
    	/// true calls SetBool with target_1_include_self and true.
    	/// </summary>
    	public bool include_self
    	{
    		get { return _include_self; }
    		set { if (_include_self != value) { _include_self = value; GDEDataManager.SetBool(_key + "_" + include_selfKey, _include_self); } }
    	}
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
        /// Inside the property setters above, value is the setter argument, which hides this field;
        /// code there that needs the list has to write this.value.
        /// </summary>
        public List<int> value;
        public List<int> disable_row;
        /// <summary>
        /// Passes the list that value refers to at the moment of the call, which is null if nothing
        /// was ever loaded or assigned.
        /// </summary>
        public void Set_value() { GDEDataManager.SetIntList(_key + "_" + valueKey, value); }
        public void Set_disable_row() { GDEDataManager.SetIntList(_key + "_" + disable_rowKey, disable_row); }
        /// <summary>
        /// Reads the dictionary straight into the fields, bypassing the setters, then runs
        /// LoadFromSavedData so the GDEDataManager results are what the fields keep. A null
        /// dictionary goes straight to that pass.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
        {
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
    		dict.TryGetBool(include_selfKey, out _include_self);
    		dict.TryGetInt(idKey, out _id);
    		dict.TryGetInt(typeKey, out _type);
            dict.TryGetIntList(valueKey, out value);
            dict.TryGetIntList(disable_rowKey, out disable_row);

            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            // Each read passes the field's present value as the second argument. On a fresh
            // instance loaded without a dictionary, those arguments are false, 0 and null.
            _include_self = GDEDataManager.GetBool(_key + "_" + include_selfKey, _include_self);
            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
            value = GDEDataManager.GetIntList(_key + "_" + valueKey, value);
            disable_row = GDEDataManager.GetIntList(_key + "_" + disable_rowKey, disable_row);
        }

        /// <summary>
        /// Resets the flag in GDEDataManager, fetches the entry dictionary for _key again, and
        /// reads the flag directly into the field, with no SetBool call.
        /// </summary>
        public void Reset_include_self()
        {
            GDEDataManager.ResetToDefault(_key, include_selfKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(include_selfKey, out _include_self);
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
        public void Reset_value()
        {
            GDEDataManager.ResetToDefault(_key, valueKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(valueKey, out value);
        }
        /// <summary>
        /// Reassigns the list, so edits to the old one not yet sent through Set_disable_row are no
        /// longer reachable through disable_row.
        /// </summary>
        public void Reset_disable_row()
        {
            GDEDataManager.ResetToDefault(_key, disable_rowKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetIntList(disable_rowKey, out disable_row);
        }
        /// <summary>
        /// Resets all five keys, then reloads every field through LoadFromDict, which also runs the
        /// saved-data pass.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, typeKey);
            GDEDataManager.ResetToDefault(_key, valueKey);
            GDEDataManager.ResetToDefault(_key, include_selfKey);
            GDEDataManager.ResetToDefault(_key, disable_rowKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }

        // Member Variables
        //-------------------------------
        private bool _include_self;
        private int _id;
        private int _type;

        // Key Names
        //-------------------------------
			private static string include_selfKey = "include_self";
			private static string idKey = "id";
			private static string typeKey = "type";
			private static string valueKey = "value";
			private static string disable_rowKey = "disable_row";
    }
}
