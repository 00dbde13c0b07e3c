/*
 * Holds one quest record of an id, a min_time value and five integer lists, each mirrored in
 * GDEDataManager under the record key, an underscore and the field name. Loading reads the
 * definition dictionary first and then overlays saved values. The two scalar setters save on
 * change, whereas each list is saved only by its matching Set_ method.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEquestData : IGDEData
    {
        private static string idKey = "id";
        private int _id;
        private static string min_timeKey = "min_time";
        private int _min_time;
        private static string type1Key = "type1";
        /// <summary>
        /// The five type lists are public and are not saved when their contents change; each of
        /// Set_type1 through Set_type5 writes one whole list.
        /// </summary>
        public List<int> type1;
        private static string type2Key = "type2";
        public List<int> type2;
        private static string type3Key = "type3";
        public List<int> type3;
        private static string type4Key = "type4";
        public List<int> type4;
        private static string type5Key = "type5";
        public List<int> type5;

        /// <summary>
        /// With an empty key, a setter used before loading saves under "_id" or "_min_time".
        /// </summary>
        public GDEquestData()
        {
            _key = string.Empty;
        }

        public GDEquestData( string key)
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

        public int min_time
        {
            set
            {
                // Only a different value triggers a save; with _key "quest_2", a change to 30
                // stores 30 under "quest_2_min_time".
                if (_min_time != value)
                {
                    _min_time = value;
                    GDEDataManager.SetInt(_key + "_" + min_timeKey, _min_time);
                }
            }

            get { return  _min_time; }
        }

        public void Set_type1()
        {
            // Saves the whole list under _key followed by "_type1"; the other four Set_ methods
            // differ only in the field they save.
            GDEDataManager.SetIntList(_key + "_" + type1Key, type1);
        }

        public void Set_type2()
        {
            GDEDataManager.SetIntList(_key + "_" + type2Key, type2);
        }

        public void Set_type3()
        {
            GDEDataManager.SetIntList(_key + "_" + type3Key, type3);
        }

        public void Set_type4()
        {
            GDEDataManager.SetIntList(_key + "_" + type4Key, type4);
        }

        public void Set_type5()
        {
            GDEDataManager.SetIntList(_key + "_" + type5Key, type5);
        }

        public override void LoadFromDict( string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // Without a definition dictionary, only saved data is applied, on top of the current
            // field values.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // Dictionary values are loaded first so that LoadFromSavedData receives them as
            // defaults.
            dict.TryGetInt(idKey, out _id);
            dict.TryGetInt(min_timeKey, out _min_time);
            dict.TryGetIntList(type1Key, out type1);
            dict.TryGetIntList(type2Key, out type2);
            dict.TryGetIntList(type3Key, out type3);
            dict.TryGetIntList(type4Key, out type4);
            dict.TryGetIntList(type5Key, out type5);

            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData( string dataKey)
        {
            _key = dataKey;

            // A field with no saved entry keeps the value passed in as the default, so calling
            // this alone refreshes the record from saves without losing the loaded definitions.
            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _min_time = GDEDataManager.GetInt(_key + "_" + min_timeKey, _min_time);
            type1 = GDEDataManager.GetIntList(_key + "_" + type1Key, type1);
            type2 = GDEDataManager.GetIntList(_key + "_" + type2Key, type2);
            type3 = GDEDataManager.GetIntList(_key + "_" + type3Key, type3);
            type4 = GDEDataManager.GetIntList(_key + "_" + type4Key, type4);
            type5 = GDEDataManager.GetIntList(_key + "_" + type5Key, type5);
        }

        public void Reset_id()
        {
            // Resets id in GDEDataManager and rereads only id from the dictionary that is
            // returned.
            GDEDataManager.ResetToDefault(_key, idKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(idKey, out _id);
        }

        public void Reset_min_time()
        {
            GDEDataManager.ResetToDefault(_key, min_timeKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(min_timeKey, out _min_time);
        }

        public void Reset_type1()
        {
            // Restores type1's stored value, then fetches the record dictionary and rereads only
            // type1, which replaces the list reference.
            GDEDataManager.ResetToDefault(_key, type1Key);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetIntList(type1Key, out type1);
        }

        public void Reset_type2()
        {
            GDEDataManager.ResetToDefault(_key, type2Key);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetIntList(type2Key, out type2);
        }

        public void Reset_type3()
        {
            GDEDataManager.ResetToDefault(_key, type3Key);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetIntList(type3Key, out type3);
        }

        public void Reset_type4()
        {
            GDEDataManager.ResetToDefault(_key, type4Key);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetIntList(type4Key, out type4);
        }

        public void Reset_type5()
        {
            GDEDataManager.ResetToDefault(_key, type5Key);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetIntList(type5Key, out type5);
        }

        public void ResetAll()
        {
            // Resets all seven stored fields, then reloads every field through LoadFromDict, which
            // also reapplies any saved data.
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, type1Key);
            GDEDataManager.ResetToDefault(_key, type2Key);
            GDEDataManager.ResetToDefault(_key, type3Key);
            GDEDataManager.ResetToDefault(_key, type4Key);
            GDEDataManager.ResetToDefault(_key, type5Key);
            GDEDataManager.ResetToDefault(_key, min_timeKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            LoadFromDict(_key, newDict);
        }
    }
}
