/*
 * Holds one record of 33 integers, an id and value_78 through value_109, and keeps each in step
 * with a persistent store reached through GDEDataManager. LoadFromDict fills the fields from a
 * dictionary of model data and then calls LoadFromSavedData, which re-reads every field from the
 * store under the key "<_key>_<field name>". Property setters write a changed value straight back
 * with GDEDataManager.SetInt, so _key must be set by a constructor or a load before any write. The
 * Reset methods ask GDEDataManager to restore defaults and then re-read the record's dictionary to
 * refresh the in-memory fields.
 */
using System.Collections.Generic;
using System;
using GameDataEditor;

namespace GameDataEditor
{
    /// <summary>
    /// Every field follows one pattern spread over seven places: a private int, a public property,
    /// a Reset_ method, a static key string, and one line each in LoadFromDict, LoadFromSavedData
    /// and ResetAll. Adding or renaming a field means touching all seven, and a missed one leaves
    /// that field unloaded, unsaved or unreset.
    /// </summary>
    public class GDEValueGroupData : IGDEData
    {
        /// <summary>
        /// Like every int field here, _id starts at 0, the C# default for int, and stays 0 until a
        /// load, a reset or a setter changes it.
        /// </summary>
        private int _id;
        /// <summary>
        /// The load and reset methods assign these backing fields directly and bypass the setters,
        /// so loading or resetting never triggers a SetInt write-back.
        /// </summary>
        private int _value_78;
        private int _value_79;
        private int _value_80;
        private int _value_81;
        private int _value_82;
        private int _value_83;
        private int _value_84;
        private int _value_85;
        private int _value_86;
        private int _value_87;
        private int _value_88;
        private int _value_89;
        private int _value_90;
        private int _value_91;
        private int _value_92;
        private int _value_93;
        private int _value_94;
        private int _value_95;
        private int _value_96;
        private int _value_97;
        private int _value_98;
        private int _value_99;
        private int _value_100;
        private int _value_101;
        private int _value_102;
        private int _value_103;
        private int _value_104;
        private int _value_105;
        private int _value_106;
        private int _value_107;
        private int _value_108;
        private int _value_109;

        /// <summary>
        /// Leaves _key empty, and every setter and Reset method builds its store key from _key, so
        /// LoadFromDict or LoadFromSavedData should run before those are used.
        /// </summary>
        public GDEValueGroupData()
        {
            _key = string.Empty;
        }

        /// <summary>
        /// Stores the record key only and reads no values, so every field stays 0 until
        /// LoadFromDict or LoadFromSavedData runs.
        /// </summary>
        public GDEValueGroupData(string key)
        {
            _key = key;
        }

        /// <summary>
        /// The setter compares before writing and persists only on a change: with _key "group1" and
        /// id 4, assigning 4 does nothing, while assigning 9 sets the field to 9 and calls
        /// SetInt("group1_id", 9).
        /// </summary>
        public int id
        {
            get { return _id; }
            set 
            { 
                // The inequality test skips redundant writes, so re-assigning the value already
                // held in memory never refreshes the stored copy, even if the store was changed by
                // other code.
                if (_id != value) 
                { 
                    _id = value; 
                    GDEDataManager.SetInt(_key + "_" + idKey, _id); 
                }
            }
        }

        /// <summary>
        /// value_78 through value_109 repeat the id pattern exactly: the getter returns the backing
        /// field and the setter persists only on a change, under "&lt;_key&gt;_value_N".
        /// </summary>
        public int value_78
        {
            // The getter never consults GDEDataManager and returns whatever the last load, reset
            // or set left in memory, so a store value changed by other code is not seen until a
            // reload.
            get { return _value_78; }
            set 
            { 
                if (_value_78 != value) 
                { 
                    _value_78 = value; 
                    // With _key "group1" this writes to "group1_value_78", the same key
                    // LoadFromSavedData later reads back for this field.
                    GDEDataManager.SetInt(_key + "_" + value_78Key, _value_78); 
                }
            }
        }

        public int value_79
        {
            get { return _value_79; }
            set 
            { 
                if (_value_79 != value) 
                { 
                    _value_79 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_79Key, _value_79); 
                }
            }
        }

        public int value_80
        {
            get { return _value_80; }
            set 
            { 
                if (_value_80 != value) 
                { 
                    _value_80 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_80Key, _value_80); 
                }
            }
        }

        public int value_81
        {
            get { return _value_81; }
            set 
            { 
                if (_value_81 != value) 
                { 
                    _value_81 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_81Key, _value_81); 
                }
            }
        }

        public int value_82
        {
            get { return _value_82; }
            set 
            { 
                if (_value_82 != value) 
                { 
                    _value_82 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_82Key, _value_82); 
                }
            }
        }

        public int value_83
        {
            get { return _value_83; }
            set 
            { 
                if (_value_83 != value) 
                { 
                    _value_83 = value; 
                    // The write sits inside the if, so one assignment causes at most one SetInt
                    // call, and an unchanged value causes none.
                    GDEDataManager.SetInt(_key + "_" + value_83Key, _value_83); 
                }
            }
        }

        public int value_84
        {
            get { return _value_84; }
            set 
            { 
                if (_value_84 != value) 
                { 
                    _value_84 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_84Key, _value_84); 
                }
            }
        }

        public int value_85
        {
            get { return _value_85; }
            set 
            { 
                if (_value_85 != value) 
                { 
                    _value_85 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_85Key, _value_85); 
                }
            }
        }

        public int value_86
        {
            get { return _value_86; }
            set 
            { 
                if (_value_86 != value) 
                { 
                    _value_86 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_86Key, _value_86); 
                }
            }
        }

        public int value_87
        {
            get { return _value_87; }
            set 
            { 
                if (_value_87 != value) 
                { 
                    _value_87 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_87Key, _value_87); 
                }
            }
        }

        public int value_88
        {
            get { return _value_88; }
            set 
            { 
                if (_value_88 != value) 
                { 
                    _value_88 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_88Key, _value_88); 
                }
            }
        }

        public int value_89
        {
            get { return _value_89; }
            set 
            { 
                if (_value_89 != value) 
                { 
                    _value_89 = value; 
                    // The store key is rebuilt on each write from the current _key, so once
                    // LoadFromDict or LoadFromSavedData rebinds this object to another record,
                    // this setter writes under that record's key.
                    GDEDataManager.SetInt(_key + "_" + value_89Key, _value_89); 
                }
            }
        }

        public int value_90
        {
            get { return _value_90; }
            set 
            { 
                if (_value_90 != value) 
                { 
                    _value_90 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_90Key, _value_90); 
                }
            }
        }

        public int value_91
        {
            get { return _value_91; }
            set 
            { 
                if (_value_91 != value) 
                { 
                    _value_91 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_91Key, _value_91); 
                }
            }
        }

        public int value_92
        {
            get { return _value_92; }
            set 
            { 
                if (_value_92 != value) 
                { 
                    _value_92 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_92Key, _value_92); 
                }
            }
        }

        public int value_93
        {
            get { return _value_93; }
            set 
            { 
                if (_value_93 != value) 
                { 
                    _value_93 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_93Key, _value_93); 
                }
            }
        }

        public int value_94
        {
            get { return _value_94; }
            set 
            { 
                if (_value_94 != value) 
                { 
                    _value_94 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_94Key, _value_94); 
                }
            }
        }

        public int value_95
        {
            get { return _value_95; }
            set 
            { 
                if (_value_95 != value) 
                { 
                    _value_95 = value; 
                    // SetInt receives the field after it has been assigned, so it is given the
                    // incoming value: setting value_95 from 0 to 12 stores 12 under
                    // "<_key>_value_95".
                    GDEDataManager.SetInt(_key + "_" + value_95Key, _value_95); 
                }
            }
        }

        public int value_96
        {
            get { return _value_96; }
            set 
            { 
                if (_value_96 != value) 
                { 
                    _value_96 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_96Key, _value_96); 
                }
            }
        }

        public int value_97
        {
            get { return _value_97; }
            set 
            { 
                if (_value_97 != value) 
                { 
                    _value_97 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_97Key, _value_97); 
                }
            }
        }

        public int value_98
        {
            get { return _value_98; }
            set 
            { 
                if (_value_98 != value) 
                { 
                    _value_98 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_98Key, _value_98); 
                }
            }
        }

        public int value_99
        {
            get { return _value_99; }
            set 
            { 
                if (_value_99 != value) 
                { 
                    _value_99 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_99Key, _value_99); 
                }
            }
        }

        /// <summary>
        /// The number is part of the key text and not an index: value_100 persists under
        /// "&lt;_key&gt;_value_100" and has no arithmetic link to value_99 or value_101.
        /// </summary>
        public int value_100
        {
            get { return _value_100; }
            set 
            { 
                if (_value_100 != value) 
                { 
                    _value_100 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_100Key, _value_100); 
                }
            }
        }

        public int value_101
        {
            get { return _value_101; }
            set 
            { 
                if (_value_101 != value) 
                { 
                    _value_101 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_101Key, _value_101); 
                }
            }
        }

        public int value_102
        {
            get { return _value_102; }
            set 
            { 
                if (_value_102 != value) 
                { 
                    _value_102 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_102Key, _value_102); 
                }
            }
        }

        public int value_103
        {
            get { return _value_103; }
            set 
            { 
                if (_value_103 != value) 
                { 
                    _value_103 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_103Key, _value_103); 
                }
            }
        }

        public int value_104
        {
            get { return _value_104; }
            set 
            { 
                if (_value_104 != value) 
                { 
                    _value_104 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_104Key, _value_104); 
                }
            }
        }

        public int value_105
        {
            get { return _value_105; }
            set 
            { 
                if (_value_105 != value) 
                { 
                    _value_105 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_105Key, _value_105); 
                }
            }
        }

        public int value_106
        {
            get { return _value_106; }
            set 
            { 
                if (_value_106 != value) 
                { 
                    _value_106 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_106Key, _value_106); 
                }
            }
        }

        public int value_107
        {
            get { return _value_107; }
            set 
            { 
                if (_value_107 != value) 
                { 
                    _value_107 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_107Key, _value_107); 
                }
            }
        }

        public int value_108
        {
            get { return _value_108; }
            set 
            { 
                if (_value_108 != value) 
                { 
                    _value_108 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_108Key, _value_108); 
                }
            }
        }

        /// <summary>
        /// value_109 is the last field, and any field added after it needs matching entries in
        /// LoadFromDict, LoadFromSavedData, ResetAll and the key list at the end of the class.
        /// </summary>
        public int value_109
        {
            get { return _value_109; }
            set 
            { 
                if (_value_109 != value) 
                { 
                    _value_109 = value; 
                    GDEDataManager.SetInt(_key + "_" + value_109Key, _value_109); 
                }
            }
        }

        /// <summary>
        /// Builds the full in-memory state in two passes, first from the model dictionary and then
        /// from the persistent store. With a null dict only the store pass runs, and it is given
        /// the fields' current values.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary< string, object > dict)
        {
            // Rebinds this object to dataKey first, so the store pass below and every later setter
            // or Reset use the new record key; reusing one instance for another record moves all
            // its later writes.
            _key = dataKey;

            // If the data dict is null, try and force a load directly from save data in case it was saved previously
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // If the dict isn't null then proceed to load all values, parsing from object to the correct Type
            dict.TryGetInt( idKey, out _id  );
            // TryGetInt takes the field as an out argument, and C# requires an out argument to be
            // assigned, so each field is overwritten by the call even when its key is absent. The
            // lines can run in any order because each reads a different key into a different
            // field.
            dict.TryGetInt( value_78Key, out _value_78  );
            dict.TryGetInt( value_79Key, out _value_79  );
            dict.TryGetInt( value_80Key, out _value_80  );
            dict.TryGetInt( value_81Key, out _value_81  );
            dict.TryGetInt( value_82Key, out _value_82  );
            dict.TryGetInt( value_83Key, out _value_83  );
            dict.TryGetInt( value_84Key, out _value_84  );
            dict.TryGetInt( value_85Key, out _value_85  );
            dict.TryGetInt( value_86Key, out _value_86  );
            dict.TryGetInt( value_87Key, out _value_87  );
            dict.TryGetInt( value_88Key, out _value_88  );
            dict.TryGetInt( value_89Key, out _value_89  );
            dict.TryGetInt( value_90Key, out _value_90  );
            dict.TryGetInt( value_91Key, out _value_91  );
            dict.TryGetInt( value_92Key, out _value_92  );
            dict.TryGetInt( value_93Key, out _value_93  );
            dict.TryGetInt( value_94Key, out _value_94  );
            dict.TryGetInt( value_95Key, out _value_95  );
            dict.TryGetInt( value_96Key, out _value_96  );
            dict.TryGetInt( value_97Key, out _value_97  );
            dict.TryGetInt( value_98Key, out _value_98  );
            dict.TryGetInt( value_99Key, out _value_99  );
            dict.TryGetInt( value_100Key, out _value_100  );
            dict.TryGetInt( value_101Key, out _value_101  );
            dict.TryGetInt( value_102Key, out _value_102  );
            dict.TryGetInt( value_103Key, out _value_103  );
            dict.TryGetInt( value_104Key, out _value_104  );
            dict.TryGetInt( value_105Key, out _value_105  );
            dict.TryGetInt( value_106Key, out _value_106  );
            dict.TryGetInt( value_107Key, out _value_107  );
            dict.TryGetInt( value_108Key, out _value_108  );
            // All 33 keys are read before the store pass, so LoadFromSavedData receives a
            // dictionary-derived value for every field.
            dict.TryGetInt( value_109Key, out _value_109  );

            // After loading from dict, load any persistent data that my have existed but override default model data
            LoadFromSavedData(dataKey);
        }

        /// <summary>
        /// Re-reads every field from the store under "&lt;_key&gt;_&lt;field&gt;" and passes each
        /// field's current value as GetInt's second argument. After LoadFromDict, that argument is
        /// the dictionary value; when called alone it is whatever was already in memory. Fields are
        /// assigned directly, so no SetInt calls happen here.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            // With dataKey "group1" and _id 4 from the dictionary, this calls GetInt("group1_id",
            // 4) and stores the result in _id.
            _id = GDEDataManager.GetInt( _key + "_" + idKey, _id );
            _value_78 = GDEDataManager.GetInt( _key + "_" + value_78Key, _value_78 );
            _value_79 = GDEDataManager.GetInt( _key + "_" + value_79Key, _value_79 );
            _value_80 = GDEDataManager.GetInt( _key + "_" + value_80Key, _value_80 );
            _value_81 = GDEDataManager.GetInt( _key + "_" + value_81Key, _value_81 );
            _value_82 = GDEDataManager.GetInt( _key + "_" + value_82Key, _value_82 );
            _value_83 = GDEDataManager.GetInt( _key + "_" + value_83Key, _value_83 );
            _value_84 = GDEDataManager.GetInt( _key + "_" + value_84Key, _value_84 );
            _value_85 = GDEDataManager.GetInt( _key + "_" + value_85Key, _value_85 );
            _value_86 = GDEDataManager.GetInt( _key + "_" + value_86Key, _value_86 );
            _value_87 = GDEDataManager.GetInt( _key + "_" + value_87Key, _value_87 );
            _value_88 = GDEDataManager.GetInt( _key + "_" + value_88Key, _value_88 );
            _value_89 = GDEDataManager.GetInt( _key + "_" + value_89Key, _value_89 );
            _value_90 = GDEDataManager.GetInt( _key + "_" + value_90Key, _value_90 );
            _value_91 = GDEDataManager.GetInt( _key + "_" + value_91Key, _value_91 );
            _value_92 = GDEDataManager.GetInt( _key + "_" + value_92Key, _value_92 );
            _value_93 = GDEDataManager.GetInt( _key + "_" + value_93Key, _value_93 );
            _value_94 = GDEDataManager.GetInt( _key + "_" + value_94Key, _value_94 );
            _value_95 = GDEDataManager.GetInt( _key + "_" + value_95Key, _value_95 );
            _value_96 = GDEDataManager.GetInt( _key + "_" + value_96Key, _value_96 );
            _value_97 = GDEDataManager.GetInt( _key + "_" + value_97Key, _value_97 );
            _value_98 = GDEDataManager.GetInt( _key + "_" + value_98Key, _value_98 );
            _value_99 = GDEDataManager.GetInt( _key + "_" + value_99Key, _value_99 );
            // With dataKey "group1" and _value_100 of 7, this calls GetInt("group1_value_100", 7),
            // and the value it returns replaces the field.
            _value_100 = GDEDataManager.GetInt( _key + "_" + value_100Key, _value_100 );
            _value_101 = GDEDataManager.GetInt( _key + "_" + value_101Key, _value_101 );
            _value_102 = GDEDataManager.GetInt( _key + "_" + value_102Key, _value_102 );
            _value_103 = GDEDataManager.GetInt( _key + "_" + value_103Key, _value_103 );
            _value_104 = GDEDataManager.GetInt( _key + "_" + value_104Key, _value_104 );
            _value_105 = GDEDataManager.GetInt( _key + "_" + value_105Key, _value_105 );
            _value_106 = GDEDataManager.GetInt( _key + "_" + value_106Key, _value_106 );
            _value_107 = GDEDataManager.GetInt( _key + "_" + value_107Key, _value_107 );
            _value_108 = GDEDataManager.GetInt( _key + "_" + value_108Key, _value_108 );
            // Like every line above, this uses the key rebuilt from the dataKey just assigned, so
            // this pass never reads from the object's previous record.
            _value_109 = GDEDataManager.GetInt( _key + "_" + value_109Key, _value_109 );
        }

        /// <summary>
        /// ResetToDefault must run before Get so the dictionary read afterwards reflects the reset,
        /// and only then is _id refreshed from it. Unlike LoadFromDict, no store pass follows, and
        /// only this one field changes in memory.
        /// </summary>
        public void Reset_id( ) 
        {
            // ResetToDefault takes the record key and the field key as two separate arguments,
            // while SetInt and GetInt take a single string already joined with an underscore.
            GDEDataManager.ResetToDefault( _key, idKey );
            Dictionary< string, object > dict;
            // Get fills dict with the whole record's data for _key, and only the idKey entry is
            // read from it here.
            GDEDataManager.Get( _key, out dict );
            // Because this is an out argument, _id is assigned even when idKey is missing from
            // dict.
            dict.TryGetInt( idKey, out _id  );
        }
		
        /// <summary>
        /// Reset_value_78 through Reset_value_109 repeat Reset_id for their own key, and each
        /// refreshes one field, leaving the others as they were in memory.
        /// </summary>
        public void Reset_value_78( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_78Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_78Key, out _value_78  );
        }
		
        public void Reset_value_79( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_79Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_79Key, out _value_79  );
        }
		
        public void Reset_value_80( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_80Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_80Key, out _value_80  );
        }
		
        public void Reset_value_81( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_81Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_81Key, out _value_81  );
        }
		
        public void Reset_value_82( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_82Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_82Key, out _value_82  );
        }
		
        public void Reset_value_83( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_83Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_83Key, out _value_83  );
        }
		
        public void Reset_value_84( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_84Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_84Key, out _value_84  );
        }
		
        public void Reset_value_85( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_85Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_85Key, out _value_85  );
        }
		
        public void Reset_value_86( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_86Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_86Key, out _value_86  );
        }
		
        public void Reset_value_87( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_87Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_87Key, out _value_87  );
        }
		
        public void Reset_value_88( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_88Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            // This resets only value_88, so if several fields need resetting, ResetAll does one
            // dictionary fetch instead of one per field.
            dict.TryGetInt( value_88Key, out _value_88  );
        }
		
        public void Reset_value_89( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_89Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_89Key, out _value_89  );
        }
		
        public void Reset_value_90( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_90Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_90Key, out _value_90  );
        }
		
        public void Reset_value_91( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_91Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_91Key, out _value_91  );
        }
		
        public void Reset_value_92( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_92Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_92Key, out _value_92  );
        }
		
        public void Reset_value_93( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_93Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_93Key, out _value_93  );
        }
		
        public void Reset_value_94( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_94Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_94Key, out _value_94  );
        }
		
        public void Reset_value_95( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_95Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_95Key, out _value_95  );
        }
		
        public void Reset_value_96( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_96Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_96Key, out _value_96  );
        }
		
        public void Reset_value_97( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_97Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_97Key, out _value_97  );
        }
		
        public void Reset_value_98( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_98Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_98Key, out _value_98  );
        }
		
        public void Reset_value_99( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_99Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_99Key, out _value_99  );
        }
		
        /// <summary>
        /// With _key "group1", this calls ResetToDefault("group1", "value_100") and then refreshes
        /// _value_100 from the "value_100" entry of that record's dictionary.
        /// </summary>
        public void Reset_value_100( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_100Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_100Key, out _value_100  );
        }
		
        public void Reset_value_101( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_101Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_101Key, out _value_101  );
        }
		
        public void Reset_value_102( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_102Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_102Key, out _value_102  );
        }
		
        public void Reset_value_103( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_103Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_103Key, out _value_103  );
        }
		
        public void Reset_value_104( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_104Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_104Key, out _value_104  );
        }
		
        public void Reset_value_105( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_105Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_105Key, out _value_105  );
        }
		
        public void Reset_value_106( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_106Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_106Key, out _value_106  );
        }
		
        public void Reset_value_107( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_107Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_107Key, out _value_107  );
        }
		
        public void Reset_value_108( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_108Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            dict.TryGetInt( value_108Key, out _value_108  );
        }
		
        public void Reset_value_109( ) 
        {
            GDEDataManager.ResetToDefault( _key, value_109Key );
            Dictionary< string, object > dict;
            GDEDataManager.Get( _key, out dict );
            // This is the last per-field reset; a new field after value_109 needs its own Reset_
            // method following this shape.
            dict.TryGetInt( value_109Key, out _value_109  );
        }
		
        /// <summary>
        /// Resets all 33 stored keys first, then fetches the record's dictionary once and reloads
        /// every field through LoadFromDict, which also runs the store pass. Separate Reset_ calls
        /// would each fetch the dictionary and would skip that store pass.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault( _key, idKey );
            GDEDataManager.ResetToDefault( _key, value_78Key );
            GDEDataManager.ResetToDefault( _key, value_79Key );
            GDEDataManager.ResetToDefault( _key, value_80Key );
            GDEDataManager.ResetToDefault( _key, value_81Key );
            GDEDataManager.ResetToDefault( _key, value_82Key );
            GDEDataManager.ResetToDefault( _key, value_83Key );
            GDEDataManager.ResetToDefault( _key, value_84Key );
            GDEDataManager.ResetToDefault( _key, value_85Key );
            GDEDataManager.ResetToDefault( _key, value_86Key );
            GDEDataManager.ResetToDefault( _key, value_87Key );
            GDEDataManager.ResetToDefault( _key, value_88Key );
            GDEDataManager.ResetToDefault( _key, value_89Key );
            GDEDataManager.ResetToDefault( _key, value_90Key );
            GDEDataManager.ResetToDefault( _key, value_91Key );
            GDEDataManager.ResetToDefault( _key, value_92Key );
            GDEDataManager.ResetToDefault( _key, value_93Key );
            GDEDataManager.ResetToDefault( _key, value_94Key );
            GDEDataManager.ResetToDefault( _key, value_95Key );
            GDEDataManager.ResetToDefault( _key, value_96Key );
            GDEDataManager.ResetToDefault( _key, value_97Key );
            GDEDataManager.ResetToDefault( _key, value_98Key );
            GDEDataManager.ResetToDefault( _key, value_99Key );
            GDEDataManager.ResetToDefault( _key, value_100Key );
            GDEDataManager.ResetToDefault( _key, value_101Key );
            GDEDataManager.ResetToDefault( _key, value_102Key );
            GDEDataManager.ResetToDefault( _key, value_103Key );
            GDEDataManager.ResetToDefault( _key, value_104Key );
            GDEDataManager.ResetToDefault( _key, value_105Key );
            GDEDataManager.ResetToDefault( _key, value_106Key );
            GDEDataManager.ResetToDefault( _key, value_107Key );
            GDEDataManager.ResetToDefault( _key, value_108Key );
            GDEDataManager.ResetToDefault( _key, value_109Key );
			
            Dictionary< string, object > dict;
            // If Get leaves dict null, LoadFromDict falls back to LoadFromSavedData alone, so the
            // fields are refreshed only from the store.
            GDEDataManager.Get( _key, out dict );
            // LoadFromDict assigns _key again, but to the same value, so this object stays bound
            // to its current record.
            LoadFromDict( _key, dict );
        }

        /// <summary>
        /// Each name is used twice: as the lookup key inside the model dictionary, and as the
        /// suffix of the store key after "&lt;_key&gt;_". Renaming one changes both, so values
        /// already stored under the old name would no longer be read.
        /// </summary>
        private static string idKey = "id";
        private static string value_78Key = "value_78";
        private static string value_79Key = "value_79";
        private static string value_80Key = "value_80";
        private static string value_81Key = "value_81";
        private static string value_82Key = "value_82";
        private static string value_83Key = "value_83";
        private static string value_84Key = "value_84";
        private static string value_85Key = "value_85";
        private static string value_86Key = "value_86";
        private static string value_87Key = "value_87";
        private static string value_88Key = "value_88";
        private static string value_89Key = "value_89";
        private static string value_90Key = "value_90";
        private static string value_91Key = "value_91";
        private static string value_92Key = "value_92";
        private static string value_93Key = "value_93";
        private static string value_94Key = "value_94";
        private static string value_95Key = "value_95";
        private static string value_96Key = "value_96";
        private static string value_97Key = "value_97";
        private static string value_98Key = "value_98";
        private static string value_99Key = "value_99";
        /// <summary>
        /// value_100Key is "value_100", so for record "group1" this field persists as
        /// "group1_value_100".
        /// </summary>
        private static string value_100Key = "value_100";
        private static string value_101Key = "value_101";
        private static string value_102Key = "value_102";
        private static string value_103Key = "value_103";
        private static string value_104Key = "value_104";
        private static string value_105Key = "value_105";
        private static string value_106Key = "value_106";
        private static string value_107Key = "value_107";
        private static string value_108Key = "value_108";
        /// <summary>
        /// The key strings are written out by hand, so each must match the entry name used in the
        /// model dictionary, or TryGetInt will not find that entry.
        /// </summary>
        private static string value_109Key = "value_109";
    }
}
