/*
 * Base for the record classes: it holds the record key, which subclasses assign directly, and
 * requires both dictionary-based and saved-data loading.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{   
	public abstract class IGDEData 
    {
        protected string _key;

        protected IGDEData() { }

        public string Key
        {
            get { return _key; }
            private set { _key = value; }
        }

        public abstract void LoadFromDict(string key, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string key);
	}
}
