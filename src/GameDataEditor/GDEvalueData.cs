/*
 * Holds one record of two integers, id and value, mirrored in GDEDataManager under the record key
 * followed by "_id" and "_value". The setters save on change, loading takes the definition
 * dictionary first and saved data second, and the Reset methods restore stored values and reread
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEvalueData : IGDEData
    {
        private static string idKey = "id";
        private int _id;
        private static string valueKey = "value";
        private int _value;

        public GDEvalueData()
        {
            _key = string.Empty;
        }

        public GDEvalueData( string key)
        {
            _key = key;
        }

        public int id
        {
            set
            {
                if (_id != value)
                {
                    _id = value;
                    GDEDataManager.SetInt(_key + "_" + idKey, _id);
                }
            }

            get { return  _id; }
        }

        public int value
        {
            set
            {
                // Inside this setter, value is the implicit setter parameter, so the comparison is
                // against the incoming int; with _key "v1", a change to 7 saves 7 under
                // "v1_value".
                if (_value != value)
                {
                    _value = value;
                    GDEDataManager.SetInt(_key + "_" + valueKey, _value);
                }
            }

            get { return  _value; }
        }

        public override void LoadFromDict( string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetInt(idKey, out _id);
            dict.TryGetInt(valueKey, out _value);

            // Runs after the dictionary reads so that saved values override them.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData( string dataKey)
        {
            _key = dataKey;

            // Current fields are passed as defaults, so fields with no saved entry keep their
            // loaded values.
            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _value = GDEDataManager.GetInt(_key + "_" + valueKey, _value);
        }

        public void Reset_id()
        {
            GDEDataManager.ResetToDefault(_key, idKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(idKey, out _id);
        }

        public void Reset_value()
        {
            GDEDataManager.ResetToDefault(_key, valueKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(valueKey, out _value);
        }

        public void ResetAll()
        {
            // Both fields are reset before LoadFromDict reloads them, and that reload then
            // reapplies saved data.
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, valueKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            LoadFromDict(_key, newDict);
        }
    }
}
