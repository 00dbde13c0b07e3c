/*
 * Holds one kitchen record as typed fields that mirror entries in GDEDataManager, each stored
 * under the record key, an underscore and the field name. Loading takes values from a definition
 * dictionary first and then lets saved values stored under those joined keys override them. Scalar
 * setters write through to GDEDataManager whenever the value changes, but recipe_list is written
 * only when Set_recipe_list is called. The Reset methods ask GDEDataManager to restore stored
 * values and then reread them from the dictionary it returns.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEkitchenData : IGDEData
    {
        /// <summary>
        /// Each field name is both the dictionary key and the suffix of the saved key, so renaming
        /// one means earlier saves under the old suffix are no longer read.
        /// </summary>
        private static string idKey = "id";
        private int _id;
        private static string lvKey = "lv";
        private int _lv;
        private static string expKey = "exp";
        private int _exp;
        private static string coinsKey = "coins";
        private int _coins;
        private static string effectKey = "effect";
        private int _effect;
        private static string effect_paraKey = "effect_para";
        private int _effect_para;
        private static string typeKey = "type";
        private int _type;
        private static string unlock_levelKey = "unlock_level";
        private int _unlock_level;
        private static string nameKey = "name";
        private string _name;
        private static string recipe_listKey = "recipe_list";
        /// <summary>
        /// Public and mutable with no write-through, so changes to its contents stay in memory
        /// until Set_recipe_list saves the whole list.
        /// </summary>
        public List<int> recipe_list;

        /// <summary>
        /// Leaves the key empty, so a setter used before LoadFromDict or LoadFromSavedData would
        /// save under a key like "_lv".
        /// </summary>
        public GDEkitchenData()
        {
            _key = string.Empty;
        }

        public GDEkitchenData( string key)
        {
            _key = key;
        }

        public int id
        {
            set
            {
                // Writes only on a real change, and every scalar property here follows the same
                // pattern; the saved key is _key followed by "_id".
                if (_id != value)
                {
                    _id = value;
                    GDEDataManager.SetInt(_key + "_" + idKey, _id);
                }
            }

            get { return  _id; }
        }

        public int lv
        {
            set
            {
                // Setting lv to its current value makes no GDEDataManager call; with _key
                // "kitchen_3", a change to 4 saves 4 under "kitchen_3_lv".
                if (_lv != value)
                {
                    _lv = value;
                    GDEDataManager.SetInt(_key + "_" + lvKey, _lv);
                }
            }

            get { return  _lv; }
        }

        public int exp
        {
            set
            {
                if (_exp != value)
                {
                    _exp = value;
                    GDEDataManager.SetInt(_key + "_" + expKey, _exp);
                }
            }

            get { return  _exp; }
        }

        public int coins
        {
            set
            {
                if (_coins != value)
                {
                    _coins = value;
                    GDEDataManager.SetInt(_key + "_" + coinsKey, _coins);
                }
            }

            get { return  _coins; }
        }

        public int effect
        {
            set
            {
                if (_effect != value)
                {
                    _effect = value;
                    GDEDataManager.SetInt(_key + "_" + effectKey, _effect);
                }
            }

            get { return  _effect; }
        }

        public int effect_para
        {
            set
            {
                if (_effect_para != value)
                {
                    _effect_para = value;
                    GDEDataManager.SetInt(_key + "_" + effect_paraKey, _effect_para);
                }
            }

            get { return  _effect_para; }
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

        public int unlock_level
        {
            set
            {
                if (_unlock_level != value)
                {
                    _unlock_level = value;
                    GDEDataManager.SetInt(_key + "_" + unlock_levelKey, _unlock_level);
                }
            }

            get { return  _unlock_level; }
        }

        public string name
        {
            set
            {
                // String inequality compares contents, so assigning an equal string saves nothing,
                // while a switch between null and an empty string counts as a change.
                if (_name != value)
                {
                    _name = value;
                    GDEDataManager.SetString(_key + "_" + nameKey, _name);
                }
            }

            get { return  _name; }
        }

        public void Set_recipe_list()
        {
            // Saves the list object currently held; call this after adding, removing or replacing
            // entries in recipe_list.
            GDEDataManager.SetIntList(_key + "_" + recipe_listKey, recipe_list);
        }

        public override void LoadFromDict( string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // With no definition dictionary, the record keeps its current field values and only
            // overlays what has been saved.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // Definition values are read first so they become the defaults passed to the
            // saved-data lookups that follow.
            dict.TryGetInt(idKey, out _id);
            dict.TryGetInt(lvKey, out _lv);
            dict.TryGetInt(expKey, out _exp);
            dict.TryGetInt(coinsKey, out _coins);
            dict.TryGetInt(effectKey, out _effect);
            dict.TryGetInt(effect_paraKey, out _effect_para);
            dict.TryGetInt(typeKey, out _type);
            dict.TryGetInt(unlock_levelKey, out _unlock_level);
            dict.TryGetString(nameKey, out _name);
            dict.TryGetIntList(recipe_listKey, out recipe_list);

            // Saved values take precedence over definition values because this runs last.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData( string dataKey)
        {
            _key = dataKey;

            // Each lookup passes the field's current value as the default, so a field with no
            // saved entry keeps what it already held.
            _id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
            _lv = GDEDataManager.GetInt(_key + "_" + lvKey, _lv);
            _exp = GDEDataManager.GetInt(_key + "_" + expKey, _exp);
            _coins = GDEDataManager.GetInt(_key + "_" + coinsKey, _coins);
            _effect = GDEDataManager.GetInt(_key + "_" + effectKey, _effect);
            _effect_para = GDEDataManager.GetInt(_key + "_" + effect_paraKey, _effect_para);
            _type = GDEDataManager.GetInt(_key + "_" + typeKey, _type);
            _unlock_level = GDEDataManager.GetInt(_key + "_" + unlock_levelKey, _unlock_level);
            _name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
            recipe_list = GDEDataManager.GetIntList(_key + "_" + recipe_listKey, recipe_list);
        }

        public void Reset_id()
        {
            // Restores the stored id through GDEDataManager, then fetches the record's dictionary
            // and rereads only id from it; every other field is left as it was.
            GDEDataManager.ResetToDefault(_key, idKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(idKey, out _id);
        }

        public void Reset_lv()
        {
            GDEDataManager.ResetToDefault(_key, lvKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(lvKey, out _lv);
        }

        public void Reset_exp()
        {
            GDEDataManager.ResetToDefault(_key, expKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(expKey, out _exp);
        }

        public void Reset_coins()
        {
            GDEDataManager.ResetToDefault(_key, coinsKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(coinsKey, out _coins);
        }

        public void Reset_effect()
        {
            GDEDataManager.ResetToDefault(_key, effectKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(effectKey, out _effect);
        }

        public void Reset_effect_para()
        {
            GDEDataManager.ResetToDefault(_key, effect_paraKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(effect_paraKey, out _effect_para);
        }

        public void Reset_type()
        {
            GDEDataManager.ResetToDefault(_key, typeKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(typeKey, out _type);
        }

        public void Reset_unlock_level()
        {
            GDEDataManager.ResetToDefault(_key, unlock_levelKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetInt(unlock_levelKey, out _unlock_level);
        }

        public void Reset_name()
        {
            GDEDataManager.ResetToDefault(_key, nameKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetString(nameKey, out _name);
        }

        public void Reset_recipe_list()
        {
            GDEDataManager.ResetToDefault(_key, recipe_listKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            newDict.TryGetIntList(recipe_listKey, out recipe_list);
        }

        public void ResetAll()
        {
            // All ten stored fields are reset before the single reload at the end, so no field is
            // reread while another still awaits its reset.
            GDEDataManager.ResetToDefault(_key, idKey);
            GDEDataManager.ResetToDefault(_key, lvKey);
            GDEDataManager.ResetToDefault(_key, expKey);
            GDEDataManager.ResetToDefault(_key, coinsKey);
            GDEDataManager.ResetToDefault(_key, effectKey);
            GDEDataManager.ResetToDefault(_key, effect_paraKey);
            GDEDataManager.ResetToDefault(_key, typeKey);
            GDEDataManager.ResetToDefault(_key, nameKey);
            GDEDataManager.ResetToDefault(_key, unlock_levelKey);
            GDEDataManager.ResetToDefault(_key, recipe_listKey);

            Dictionary<string, object> newDict;
            GDEDataManager.Get(_key, out newDict);
            // LoadFromDict refills every field from the fetched dictionary and then overlays
            // whatever GDEDataManager holds under the joined keys; a null dictionary falls back to
            // saved data alone.
            LoadFromDict(_key, newDict);
        }
    }
}
