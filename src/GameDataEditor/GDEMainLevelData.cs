// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDEMainLevelData : IGDEData
	{

		private static string idKey = "id";
		private static string world_idKey = "world_id";
		private static string star1Key = "star1";
		private static string star2Key = "star2";
		private static string star3Key = "star3";
		private static string coefficientKey = "coefficient";
		private static string magicKey = "magic";
		private static string hardLvKey = "hardLv";
		private static string star1_rewardKey = "star1_reward";
		public List<int> star1_reward;
		private static string star1_countKey = "star1_count";
		public List<int> star1_count;
		private static string star2_rewardKey = "star2_reward";
		public List<int> star2_reward;
		private static string star2_countKey = "star2_count";
		public List<int> star2_count;
		private static string star3_rewardKey = "star3_reward";
		public List<int> star3_reward;
		private static string star3_countKey = "star3_count";
		public List<int> star3_count;
		private static string repeat_countKey = "repeat_count";
		public List<int> repeat_count;
		private static string repeat_rewardKey = "repeat_reward";
		public List<int> repeat_reward;

		#region Define Members
		private int _id;
		private int _world_id;
		private int _star1;
		private int _star2;
		private int _star3;
		private float _coefficient;
		private int _magic;
		private int _hardLv;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDEMainLevelData() { _key = string.Empty; }
		public GDEMainLevelData(string key) { _key = key; }
		#endregion // Constructors

		#region Getters and Setters
		public int id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + idKey, _id);
				}
			}
		}

		public int world_id
		{
			get { return _world_id; }
			set
			{
				if (_world_id != value)
				{
					_world_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + world_idKey, _world_id);
				}
			}
		}

		public int star1
		{
			get { return _star1; }
			set
			{
				if (_star1 != value)
				{
					_star1 = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + star1Key, _star1);
				}
			}
		}

		public int star2
		{
			get { return _star2; }
			set
			{
				if (_star2 != value)
				{
					_star2 = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + star2Key, _star2);
				}
			}
		}

		public int star3
		{
			get { return _star3; }
			set
			{
				if (_star3 != value)
				{
					_star3 = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + star3Key, _star3);
				}
			}
		}

		public float coefficient
		{
			get { return _coefficient; }
			set
			{
				if (_coefficient != value)
				{
					_coefficient = value;
					// Force save
					GDEDataManager.SetFloat(_key + "_" + coefficientKey, _coefficient);
				}
			}
		}

		public int magic
		{
			get { return _magic; }
			set
			{
				if (_magic != value)
				{
					_magic = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + magicKey, _magic);
				}
			}
		}

		public int hardLv
		{
			get { return _hardLv; }
			set
			{
				if (_hardLv != value)
				{
					_hardLv = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + hardLvKey, _hardLv);
				}
			}
		}


		#endregion // Getters and Setters



		public void Set_star1_reward ()
		{
			GDEDataManager.SetIntList(_key + "_" + star1_rewardKey, star1_reward);
		}

		public void Set_star1_count ()
		{
			GDEDataManager.SetIntList(_key + "_" + star1_countKey, star1_count);
		}

		public void Set_star2_reward ()
		{
			GDEDataManager.SetIntList(_key + "_" + star2_rewardKey, star2_reward);
		}

		public void Set_star2_count ()
		{
			GDEDataManager.SetIntList(_key + "_" + star2_countKey, star2_count);
		}

		public void Set_star3_reward ()
		{
			GDEDataManager.SetIntList(_key + "_" + star3_rewardKey, star3_reward);
		}

		public void Set_star3_count ()
		{
			GDEDataManager.SetIntList(_key + "_" + star3_countKey, star3_count);
		}

		public void Set_repeat_count ()
		{
			GDEDataManager.SetIntList(_key + "_" + repeat_countKey, repeat_count);
		}

		public void Set_repeat_reward ()
		{
			GDEDataManager.SetIntList(_key + "_" + repeat_rewardKey, repeat_reward);
		}

		#region Mutators
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			// Normal Properties
			dict.TryGetInt(idKey, out _id);
			dict.TryGetInt(world_idKey, out _world_id);
			dict.TryGetInt(star1Key, out _star1);
			dict.TryGetInt(star2Key, out _star2);
			dict.TryGetInt(star3Key, out _star3);
			dict.TryGetFloat(coefficientKey, out _coefficient);
			dict.TryGetInt(magicKey, out _magic);
			dict.TryGetInt(hardLvKey, out _hardLv);
			
			// for custom and list types

			dict.TryGetIntList(star1_rewardKey, out star1_reward);
			dict.TryGetIntList(star1_countKey, out star1_count);
			dict.TryGetIntList(star2_rewardKey, out star2_reward);
			dict.TryGetIntList(star2_countKey, out star2_count);
			dict.TryGetIntList(star3_rewardKey, out star3_reward);
			dict.TryGetIntList(star3_countKey, out star3_count);
			dict.TryGetIntList(repeat_countKey, out repeat_count);
			dict.TryGetIntList(repeat_rewardKey, out repeat_reward);
			// Load Any Saved Data
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Load everything, even those that have not changed.  This way an item with a missing value in the
			// gde_data.json file will still receive a value from the cached/previous data load.  If we don't do this
			// there is a chance that the item will have a value of 0, empty string, empty vector, etc.
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_world_id = GDEDataManager.GetInt(_key + "_" + world_idKey, _world_id);
			_star1 = GDEDataManager.GetInt(_key + "_" + star1Key, _star1);
			_star2 = GDEDataManager.GetInt(_key + "_" + star2Key, _star2);
			_star3 = GDEDataManager.GetInt(_key + "_" + star3Key, _star3);
			_coefficient = GDEDataManager.GetFloat(_key + "_" + coefficientKey, _coefficient);
			_magic = GDEDataManager.GetInt(_key + "_" + magicKey, _magic);
			_hardLv = GDEDataManager.GetInt(_key + "_" + hardLvKey, _hardLv);

			// again, load everything.
			star1_reward = GDEDataManager.GetIntList(_key + "_" + star1_rewardKey, star1_reward);
			star1_count = GDEDataManager.GetIntList(_key + "_" + star1_countKey, star1_count);
			star2_reward = GDEDataManager.GetIntList(_key + "_" + star2_rewardKey, star2_reward);
			star2_count = GDEDataManager.GetIntList(_key + "_" + star2_countKey, star2_count);
			star3_reward = GDEDataManager.GetIntList(_key + "_" + star3_rewardKey, star3_reward);
			star3_count = GDEDataManager.GetIntList(_key + "_" + star3_countKey, star3_count);
			repeat_count = GDEDataManager.GetIntList(_key + "_" + repeat_countKey, repeat_count);
			repeat_reward = GDEDataManager.GetIntList(_key + "_" + repeat_rewardKey, repeat_reward);
		}

		// Resets to the default value
		public void Reset_id()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(idKey, out _id);
		}
		// Resets to the default value
		public void Reset_world_id()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, world_idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(world_idKey, out _world_id);
		}
		// Resets to the default value
		public void Reset_star1()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star1Key);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(star1Key, out _star1);
		}
		// Resets to the default value
		public void Reset_star2()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star2Key);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(star2Key, out _star2);
		}
		// Resets to the default value
		public void Reset_star3()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star3Key);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(star3Key, out _star3);
		}
		// Resets to the default value
		public void Reset_coefficient()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, coefficientKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(coefficientKey, out _coefficient);
		}
		// Resets to the default value
		public void Reset_magic()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, magicKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(magicKey, out _magic);
		}
		// Resets to the default value
		public void Reset_hardLv()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, hardLvKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(hardLvKey, out _hardLv);
		}
		// Resets to the default value
		public void Reset_star1_reward()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star1_rewardKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(star1_rewardKey, out star1_reward);
		}
		// Resets to the default value
		public void Reset_star1_count()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star1_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(star1_countKey, out star1_count);
		}
		// Resets to the default value
		public void Reset_star2_reward()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star2_rewardKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(star2_rewardKey, out star2_reward);
		}
		// Resets to the default value
		public void Reset_star2_count()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star2_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(star2_countKey, out star2_count);
		}
		// Resets to the default value
		public void Reset_star3_reward()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star3_rewardKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(star3_rewardKey, out star3_reward);
		}
		// Resets to the default value
		public void Reset_star3_count()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, star3_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(star3_countKey, out star3_count);
		}
		// Resets to the default value
		public void Reset_repeat_count()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, repeat_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(repeat_countKey, out repeat_count);
		}
		// Resets to the default value
		public void Reset_repeat_reward()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, repeat_rewardKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(repeat_rewardKey, out repeat_reward);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, world_idKey);
			GDEDataManager.ResetToDefault(_key, star1Key);
			GDEDataManager.ResetToDefault(_key, star2Key);
			GDEDataManager.ResetToDefault(_key, star3Key);
			GDEDataManager.ResetToDefault(_key, star1_rewardKey);
			GDEDataManager.ResetToDefault(_key, star1_countKey);
			GDEDataManager.ResetToDefault(_key, star2_rewardKey);
			GDEDataManager.ResetToDefault(_key, star2_countKey);
			GDEDataManager.ResetToDefault(_key, star3_rewardKey);
			GDEDataManager.ResetToDefault(_key, star3_countKey);
			GDEDataManager.ResetToDefault(_key, coefficientKey);
			GDEDataManager.ResetToDefault(_key, magicKey);
			GDEDataManager.ResetToDefault(_key, hardLvKey);
			GDEDataManager.ResetToDefault(_key, repeat_countKey);
			GDEDataManager.ResetToDefault(_key, repeat_rewardKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
