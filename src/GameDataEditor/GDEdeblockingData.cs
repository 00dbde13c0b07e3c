/*
 * Holds one record made of two integers and a description string, and keeps each in step with
 * GDEDataManager under "<_key>_<field>". Loading, setters and resets follow the same pattern as
 * GDEValueGroupData: dictionary values are read first and then saved data, setters persist only on
 * a change, and resets restore defaults and re-read the record's dictionary.
 */
using System.Collections.Generic;
using System;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDEdeblockingData : IGDEData
    {
        private int _world_id;
        private int _unlock_level_stars;
        /// <summary>
        /// _des is the only string field and is null until loaded, since string fields default to
        /// null while the int fields start at 0.
        /// </summary>
        private string _des;

        public GDEdeblockingData()
        {
            _key = string.Empty;
        }

        public GDEdeblockingData(string key)
        {
            _key = key;
        }

        public int world_id
        {
            get { return _world_id; }
            set 
            { 
                if (_world_id != value) 
                { 
                    _world_id = value; 
                    GDEDataManager.SetInt(_key + "_" + world_idKey, _world_id); 
                }
            }
        }

        public int unlock_level_stars
        {
            get { return _unlock_level_stars; }
            set 
            { 
                if (_unlock_level_stars != value) 
                { 
                    _unlock_level_stars = value; 
                    GDEDataManager.SetInt(_key + "_" + unlock_level_starsKey, _unlock_level_stars); 
                }
            }
        }

        /// <summary>
        /// String != in C# compares contents, so assigning an equal but separate string does not
        /// call SetString. A real change is persisted with SetString rather than SetInt.
        /// </summary>
        public string des
        {
            get { return _des; }
            set 
            { 
                if (_des != value) 
                { 
                    _des = value; 
                    GDEDataManager.SetString(_key + "_" + desKey, _des); 
                }
            }
        }

        public override void LoadFromDict(string dataKey, Dictionary< string, object > dict)
        {
            _key = dataKey;

            // If the data dict is null, try and force a load directly from save data in case it was saved previously
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // If the dict isn't null then proceed to load all values, parsing from object to the correct Type
            dict.TryGetInt( world_idKey, out _world_id  );
            dict.TryGetInt( unlock_level_starsKey, out _unlock_level_stars  );
            // TryGetString fills _des through out, so the field is assigned even when desKey is
            // missing.
            dict.TryGetString( desKey, out _des  );

            // After loading from dict, load any persistent data that my have existed but override default model data
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            _world_id = GDEDataManager.GetInt( _key + "_" + world_idKey, _world_id );
            _unlock_level_stars = GDEDataManager.GetInt( _key + "_" + unlock_level_starsKey, _unlock_level_stars );
            // _des is passed as GetString's second argument, the same way the int fields pass
            // their current values to GetInt.
            _des = GDEDataManager.GetString( _key + "_" + desKey, _des );
        }

        public void Reset_world_id( ) 
        {
            GDEDataManager.ResetToDefault( _key, world_idKey );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( world_idKey, out _world_id  );
        }
		
        public void Reset_unlock_level_stars( ) 
        {
            GDEDataManager.ResetToDefault( _key, unlock_level_starsKey );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( unlock_level_starsKey, out _unlock_level_stars  );
        }
		
        public void Reset_des( ) 
        {
            GDEDataManager.ResetToDefault( _key, desKey );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            // Uses TryGetString to match the field's type; the two int resets use TryGetInt
            // instead.
            dict.TryGetString( desKey, out _des  );
        }
		
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault( _key, world_idKey );
            GDEDataManager.ResetToDefault( _key, unlock_level_starsKey );
            GDEDataManager.ResetToDefault( _key, desKey );
			
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            // Reloads all three fields from one dictionary fetch, and LoadFromDict then runs the
            // store pass.
            LoadFromDict( _key, dict );
        }

        /// <summary>
        /// With _key "w1", world_id persists under "w1_world_id".
        /// </summary>
        private static string world_idKey = "world_id";
        private static string unlock_level_starsKey = "unlock_level_stars";
        private static string desKey = "des";
    }
}
