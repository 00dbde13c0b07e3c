/*
 * Holds one quest-incident record of seven integer fields, a float and a string, each mirrored in
 * GDEDataManager under the record key, an underscore and the field name. LoadFromDict fills the
 * fields from a definition dictionary, and LoadFromSavedData then overlays saved values, passing
 * the loaded values as defaults. Every property setter writes through to GDEDataManager only when
 * the value changes. The single-field Reset methods restore one stored value and reread it from
 * the dictionary GDEDataManager returns, while ResetAll restores all nine and reloads them all.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEquestincidentData : IGDEData
    {
        private static string idKey = "id";
        private int _id;
        private static string typeKey = "type";
        private int _type;
        private static string itemKey = "item";
        private int _item;
        private static string countKey = "count";
        private int _count;
        private static string gold_addKey = "gold_add";
        private int _gold_add;
        /// <summary>
        /// Stored as a single int through the same SetInt and GetInt calls as the other integer
        /// fields.
        /// </summary>
        private static string listKey = "list";
        private int _list;
        private static string succeedKey = "succeed";
        private int _succeed;
        private static string count_floatKey = "count_float";
        /// <summary>
        /// This is the only float field; it uses SetFloat, GetFloat and TryGetFloat rather than the
        /// int calls.
        /// </summary>
        private float _count_float;
        private static string meanKey = "mean";
        private string _mean;

        /// <summary>
        /// Starts with an empty key, so values set before loading would be saved under keys like
        /// "_count".
        /// </summary>
        public GDEquestincidentData()
        {
            _key = string.Empty;
        }

        public GDEquestincidentData( string key)
        {
            _key = key;
        }

        public int id
        {
            set
            {
                // Writes on change only; for _key "incident_5", setting id to 12 saves 12 under
                // "incident_5_id".
                if (_id != value)
                {
                    _id = value;
                    GDEDataManager.SetInt(_key + "_" + idKey, _id);
                }
            }

            get { return  _id; }
        }

        public int type
        {
            set
            {
                if (_type != value)
                {
                    _type = value;
                    GDEDataManager.SetInt(_key + "_" + typeKey, _type);
                }
            }

            get { return  _type; }
        }

        public int item
        {
            set
            {
                if (_item != value)
                {
                    _item = value;
                    GDEDataManager.SetInt(_key + "_" + itemKey, _item);
                }
            }

            get { return  _item; }
        }

        public int count
        {
            set
            {
                if (_count != value)
                {
                    _count = value;
                    GDEDataManager.SetInt(_key + "_" + countKey, _count);
                }
            }

            get { return  _count; }
        }

        public int gold_add
        {
            set
            {
                // gold_add follows the same rule, so assigning its current value again does not
                // call SetInt.
                if (_gold_add != value)
                {
                    _gold_add = value;
                    GDEDataManager.SetInt(_key + "_" + gold_addKey, _gold_add);
                }
            }

            get { return  _gold_add; }
        }

        public int list
        {
            set
            {
                if (_list != value)
                {
                    _list = value;
                    GDEDataManager.SetInt(_key + "_" + listKey, _list);
                }
            }

            get { return  _list; }
        }

        public int succeed
        {
            set
            {
                if (_succeed != value)
                {
                    _succeed = value;
                    GDEDataManager.SetInt(_key + "_" + succeedKey, _succeed);
                }
            }

            get { return  _succeed; }
        }

        public float count_float
        {
            set
            {
                // Float inequality is exact: assigning 0.1f twice saves once, and any tiny
                // difference saves again. NaN never equals itself, so assigning NaN saves every
                // time.
                if (_count_float != value)
                {
                    _count_float = value;
                    GDEDataManager.SetFloat(_key + "_" + count_floatKey, _count_float);
                }
            }

            get { return  _count_float; }
        }

        public string mean
        {
            set
            {
                // Strings compare by contents, so an equal string saves nothing, but a switch
                // between null and an empty string does save.
                if (_mean != value)
                {
                    _mean = value;
                    GDEDataManager.SetString(_key + "_" + meanKey, _mean);
                }
            }

            get { return  _mean; }
        }

        public override void LoadFromDict( string dataKey, Dictionary<string, object> dict)
        {
            // Stores the key first so that LoadFromSavedData and any later setters use it.
            _key = dataKey;
            // Without a dictionary, the current fields stay as defaults and only saved values are
            // applied.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetInt(idKey, out _id);
            dict.TryGetInt(typeKey, out _type);
            dict.TryGetInt(itemKey, out _item);
            dict.TryGetInt(countKey, out _count);
            dict.TryGetInt(gold_addKey, out _gold_add);
            dict.TryGetInt(listKey, out _list);
            dict.TryGetInt(succeedKey, out _succeed);
            dict.TryGetFloat(count_floatKey, out _count_float);
            dict.TryGetString(meanKey, out _mean);

            // Called last so that saved values take precedence over the definition values just
            // read.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData( string dataKey)
        {
            _key = dataKey;

            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
            _item = GDEDataManager.GetInt(_key + "_" + itemKey, _item);
            _count = GDEDataManager.GetInt(_key + "_" + countKey, _count);
            _gold_add = GDEDataManager.GetInt(_key + "_" + gold_addKey, _gold_add);
            _list = GDEDataManager.GetInt(_key + "_" + listKey, _list);
            _succeed = GDEDataManager.GetInt(_key + "_" + succeedKey, _succeed);
            // Each Get call receives the field's current value as its default, so missing saved
            // entries leave fields as they were.
            _count_float = GDEDataManager.GetFloat(_key + "_" + count_floatKey, _count_float);
            _mean = GDEDataManager.GetString(_key + "_" + meanKey, _mean);
        }

        public void Reset_id()
        {
            // Restores id in GDEDataManager, then fetches the record dictionary and rereads only
            // id; the reread comes after the reset so it takes the value GDEDataManager holds
            // afterwards.
            GDEDataManager.ResetToDefault(_key, idKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(idKey, out _id);
        }

        public void Reset_type()
        {
            GDEDataManager.ResetToDefault(_key, typeKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(typeKey, out _type);
        }

        public void Reset_item()
        {
            GDEDataManager.ResetToDefault(_key, itemKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(itemKey, out _item);
        }

        public void Reset_count()
        {
            GDEDataManager.ResetToDefault(_key, countKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(countKey, out _count);
        }

        public void Reset_gold_add()
        {
            GDEDataManager.ResetToDefault(_key, gold_addKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(gold_addKey, out _gold_add);
        }

        public void Reset_list()
        {
            GDEDataManager.ResetToDefault(_key, listKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(listKey, out _list);
        }

        public void Reset_succeed()
        {
            GDEDataManager.ResetToDefault(_key, succeedKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(succeedKey, out _succeed);
        }

        public void Reset_count_float()
        {
            // Uses the same reset-then-reread steps, with the float helper to read count_float
            // back.
            GDEDataManager.ResetToDefault(_key, count_floatKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetFloat(count_floatKey, out _count_float);
        }

        public void Reset_mean()
        {
            GDEDataManager.ResetToDefault(_key, meanKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetString(meanKey, out _mean);
        }

        public void ResetAll()
        {
            // All nine stored fields are reset before the single reload below.
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, meanKey);
            GDEDataManager.ResetToDefault(_key, typeKey);
            GDEDataManager.ResetToDefault(_key, itemKey);
            GDEDataManager.ResetToDefault(_key, countKey);
            GDEDataManager.ResetToDefault(_key, count_floatKey);
            GDEDataManager.ResetToDefault(_key, gold_addKey);
            GDEDataManager.ResetToDefault(_key, listKey);
            GDEDataManager.ResetToDefault(_key, succeedKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            // LoadFromDict refills every field from the fetched dictionary and then overlays saved
            // data, or uses saved data alone if the dictionary is null.
            LoadFromDict(_key, newDict);
        }
    }
}
