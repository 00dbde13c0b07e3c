// !!! GENERATED CODE !!!
// Any changes to this file will be lost when the code is re-generated.
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	public class GDETutorialData : IGDEData
	{

		private static string idKey = "id";
		private static string chapterKey = "chapter";
		private static string stepKey = "step";
		private static string levelKey = "level";
		private static string planetKey = "planet";
		private static string arrow_nameKey = "arrow_name";
		private static string mask_nameKey = "mask_name";
		private static string textbg_nameKey = "textbg_name";
		private static string textbg_posKey = "textbg_pos";
		private static string sceneKey = "scene";
		private static string commandKey = "command";
		private static string face_imageKey = "face_image";
		private static string dialog_modeKey = "dialog_mode";
		private static string image_indexKey = "image_index";
		private static string extra_textKey = "extra_text";
		private static string textKey = "text";
		private static string deleyKey = "deley";
		private static string item_idKey = "item_id";
		private static string item_countKey = "item_count";
		private static string text_chineseKey = "text_chinese";
		private static string extra_text_chineseKey = "extra_text_chinese";
		private static string should_finishKey = "should_finish";
		private static string should_not_finishKey = "should_not_finish";
		private static string arrow_posKey = "arrow_pos";
		public List<int> arrow_pos;
		private static string mask_posKey = "mask_pos";
		public List<int> mask_pos;
		private static string button_indexKey = "button_index";
		public List<int> button_index;
		private static string animation_typeKey = "animation_type";
		public List<int> animation_type;
		private static string next_button_indexKey = "next_button_index";
		public List<int> next_button_index;
		private static string effect_levelKey = "effect_level";
		public List<int> effect_level;
		private static string special_highlightKey = "special_highlight";
		public List<int> special_highlight;

		#region Define Members
		private int _id;
		private int _chapter;
		private int _step;
		private int _level;
		private int _planet;
		private string _arrow_name;
		private string _mask_name;
		private string _textbg_name;
		private string _textbg_pos;
		private string _scene;
		private string _command;
		private int _face_image;
		private int _dialog_mode;
		private int _image_index;
		private string _extra_text;
		private string _text;
		private int _deley;
		private int _item_id;
		private int _item_count;
		private string _text_chinese;
		private string _extra_text_chinese;
		private int _should_finish;
		private int _should_not_finish;
		
		#endregion	// Define Members

		#region Constructors
		// Create new and LoadFromDict or LoadFromSavedData to initialize
		public GDETutorialData() { _key = string.Empty; }
		public GDETutorialData(string key) { _key = key; }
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

		public int chapter
		{
			get { return _chapter; }
			set
			{
				if (_chapter != value)
				{
					_chapter = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + chapterKey, _chapter);
				}
			}
		}

		public int step
		{
			get { return _step; }
			set
			{
				if (_step != value)
				{
					_step = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + stepKey, _step);
				}
			}
		}

		public int level
		{
			get { return _level; }
			set
			{
				if (_level != value)
				{
					_level = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + levelKey, _level);
				}
			}
		}

		public int planet
		{
			get { return _planet; }
			set
			{
				if (_planet != value)
				{
					_planet = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + planetKey, _planet);
				}
			}
		}

		public string arrow_name
		{
			get { return _arrow_name; }
			set
			{
				if (_arrow_name != value)
				{
					_arrow_name = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + arrow_nameKey, _arrow_name);
				}
			}
		}

		public string mask_name
		{
			get { return _mask_name; }
			set
			{
				if (_mask_name != value)
				{
					_mask_name = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + mask_nameKey, _mask_name);
				}
			}
		}

		public string textbg_name
		{
			get { return _textbg_name; }
			set
			{
				if (_textbg_name != value)
				{
					_textbg_name = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + textbg_nameKey, _textbg_name);
				}
			}
		}

		public string textbg_pos
		{
			get { return _textbg_pos; }
			set
			{
				if (_textbg_pos != value)
				{
					_textbg_pos = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + textbg_posKey, _textbg_pos);
				}
			}
		}

		public string scene
		{
			get { return _scene; }
			set
			{
				if (_scene != value)
				{
					_scene = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + sceneKey, _scene);
				}
			}
		}

		public string command
		{
			get { return _command; }
			set
			{
				if (_command != value)
				{
					_command = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + commandKey, _command);
				}
			}
		}

		public int face_image
		{
			get { return _face_image; }
			set
			{
				if (_face_image != value)
				{
					_face_image = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + face_imageKey, _face_image);
				}
			}
		}

		public int dialog_mode
		{
			get { return _dialog_mode; }
			set
			{
				if (_dialog_mode != value)
				{
					_dialog_mode = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + dialog_modeKey, _dialog_mode);
				}
			}
		}

		public int image_index
		{
			get { return _image_index; }
			set
			{
				if (_image_index != value)
				{
					_image_index = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + image_indexKey, _image_index);
				}
			}
		}

		public string extra_text
		{
			get { return _extra_text; }
			set
			{
				if (_extra_text != value)
				{
					_extra_text = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + extra_textKey, _extra_text);
				}
			}
		}

		public string text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + textKey, _text);
				}
			}
		}

		public int deley
		{
			get { return _deley; }
			set
			{
				if (_deley != value)
				{
					_deley = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + deleyKey, _deley);
				}
			}
		}

		public int item_id
		{
			get { return _item_id; }
			set
			{
				if (_item_id != value)
				{
					_item_id = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + item_idKey, _item_id);
				}
			}
		}

		public int item_count
		{
			get { return _item_count; }
			set
			{
				if (_item_count != value)
				{
					_item_count = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + item_countKey, _item_count);
				}
			}
		}

		public string text_chinese
		{
			get { return _text_chinese; }
			set
			{
				if (_text_chinese != value)
				{
					_text_chinese = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + text_chineseKey, _text_chinese);
				}
			}
		}

		public string extra_text_chinese
		{
			get { return _extra_text_chinese; }
			set
			{
				if (_extra_text_chinese != value)
				{
					_extra_text_chinese = value;
					// Force save
					GDEDataManager.SetString(_key + "_" + extra_text_chineseKey, _extra_text_chinese);
				}
			}
		}

		public int should_finish
		{
			get { return _should_finish; }
			set
			{
				if (_should_finish != value)
				{
					_should_finish = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + should_finishKey, _should_finish);
				}
			}
		}

		public int should_not_finish
		{
			get { return _should_not_finish; }
			set
			{
				if (_should_not_finish != value)
				{
					_should_not_finish = value;
					// Force save
					GDEDataManager.SetInt(_key + "_" + should_not_finishKey, _should_not_finish);
				}
			}
		}


		#endregion // Getters and Setters



		public void Set_arrow_pos ()
		{
			GDEDataManager.SetIntList(_key + "_" + arrow_posKey, arrow_pos);
		}

		public void Set_mask_pos ()
		{
			GDEDataManager.SetIntList(_key + "_" + mask_posKey, mask_pos);
		}

		public void Set_button_index ()
		{
			GDEDataManager.SetIntList(_key + "_" + button_indexKey, button_index);
		}

		public void Set_animation_type ()
		{
			GDEDataManager.SetIntList(_key + "_" + animation_typeKey, animation_type);
		}

		public void Set_next_button_index ()
		{
			GDEDataManager.SetIntList(_key + "_" + next_button_indexKey, next_button_index);
		}

		public void Set_effect_level ()
		{
			GDEDataManager.SetIntList(_key + "_" + effect_levelKey, effect_level);
		}

		public void Set_special_highlight ()
		{
			GDEDataManager.SetIntList(_key + "_" + special_highlightKey, special_highlight);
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
			dict.TryGetInt(chapterKey, out _chapter);
			dict.TryGetInt(stepKey, out _step);
			dict.TryGetInt(levelKey, out _level);
			dict.TryGetInt(planetKey, out _planet);
			dict.TryGetString(arrow_nameKey, out _arrow_name);
			dict.TryGetString(mask_nameKey, out _mask_name);
			dict.TryGetString(textbg_nameKey, out _textbg_name);
			dict.TryGetString(textbg_posKey, out _textbg_pos);
			dict.TryGetString(sceneKey, out _scene);
			dict.TryGetString(commandKey, out _command);
			dict.TryGetInt(face_imageKey, out _face_image);
			dict.TryGetInt(dialog_modeKey, out _dialog_mode);
			dict.TryGetInt(image_indexKey, out _image_index);
			dict.TryGetString(extra_textKey, out _extra_text);
			dict.TryGetString(textKey, out _text);
			dict.TryGetInt(deleyKey, out _deley);
			dict.TryGetInt(item_idKey, out _item_id);
			dict.TryGetInt(item_countKey, out _item_count);
			dict.TryGetString(text_chineseKey, out _text_chinese);
			dict.TryGetString(extra_text_chineseKey, out _extra_text_chinese);
			dict.TryGetInt(should_finishKey, out _should_finish);
			dict.TryGetInt(should_not_finishKey, out _should_not_finish);
			
			// for custom and list types

			dict.TryGetIntList(arrow_posKey, out arrow_pos);
			dict.TryGetIntList(mask_posKey, out mask_pos);
			dict.TryGetIntList(button_indexKey, out button_index);
			dict.TryGetIntList(animation_typeKey, out animation_type);
			dict.TryGetIntList(next_button_indexKey, out next_button_index);
			dict.TryGetIntList(effect_levelKey, out effect_level);
			dict.TryGetIntList(special_highlightKey, out special_highlight);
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
			_chapter = GDEDataManager.GetInt(_key + "_" + chapterKey, _chapter);
			_step = GDEDataManager.GetInt(_key + "_" + stepKey, _step);
			_level = GDEDataManager.GetInt(_key + "_" + levelKey, _level);
			_planet = GDEDataManager.GetInt(_key + "_" + planetKey, _planet);
			_arrow_name = GDEDataManager.GetString(_key + "_" + arrow_nameKey, _arrow_name);
			_mask_name = GDEDataManager.GetString(_key + "_" + mask_nameKey, _mask_name);
			_textbg_name = GDEDataManager.GetString(_key + "_" + textbg_nameKey, _textbg_name);
			_textbg_pos = GDEDataManager.GetString(_key + "_" + textbg_posKey, _textbg_pos);
			_scene = GDEDataManager.GetString(_key + "_" + sceneKey, _scene);
			_command = GDEDataManager.GetString(_key + "_" + commandKey, _command);
			_face_image = GDEDataManager.GetInt(_key + "_" + face_imageKey, _face_image);
			_dialog_mode = GDEDataManager.GetInt(_key + "_" + dialog_modeKey, _dialog_mode);
			_image_index = GDEDataManager.GetInt(_key + "_" + image_indexKey, _image_index);
			_extra_text = GDEDataManager.GetString(_key + "_" + extra_textKey, _extra_text);
			_text = GDEDataManager.GetString(_key + "_" + textKey, _text);
			_deley = GDEDataManager.GetInt(_key + "_" + deleyKey, _deley);
			_item_id = GDEDataManager.GetInt(_key + "_" + item_idKey, _item_id);
			_item_count = GDEDataManager.GetInt(_key + "_" + item_countKey, _item_count);
			_text_chinese = GDEDataManager.GetString(_key + "_" + text_chineseKey, _text_chinese);
			_extra_text_chinese = GDEDataManager.GetString(_key + "_" + extra_text_chineseKey, _extra_text_chinese);
			_should_finish = GDEDataManager.GetInt(_key + "_" + should_finishKey, _should_finish);
			_should_not_finish = GDEDataManager.GetInt(_key + "_" + should_not_finishKey, _should_not_finish);

			// again, load everything.
			arrow_pos = GDEDataManager.GetIntList(_key + "_" + arrow_posKey, arrow_pos);
			mask_pos = GDEDataManager.GetIntList(_key + "_" + mask_posKey, mask_pos);
			button_index = GDEDataManager.GetIntList(_key + "_" + button_indexKey, button_index);
			animation_type = GDEDataManager.GetIntList(_key + "_" + animation_typeKey, animation_type);
			next_button_index = GDEDataManager.GetIntList(_key + "_" + next_button_indexKey, next_button_index);
			effect_level = GDEDataManager.GetIntList(_key + "_" + effect_levelKey, effect_level);
			special_highlight = GDEDataManager.GetIntList(_key + "_" + special_highlightKey, special_highlight);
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
		public void Reset_chapter()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, chapterKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(chapterKey, out _chapter);
		}
		// Resets to the default value
		public void Reset_step()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, stepKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(stepKey, out _step);
		}
		// Resets to the default value
		public void Reset_level()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, levelKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(levelKey, out _level);
		}
		// Resets to the default value
		public void Reset_planet()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, planetKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(planetKey, out _planet);
		}
		// Resets to the default value
		public void Reset_arrow_name()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, arrow_nameKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(arrow_nameKey, out _arrow_name);
		}
		// Resets to the default value
		public void Reset_mask_name()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, mask_nameKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(mask_nameKey, out _mask_name);
		}
		// Resets to the default value
		public void Reset_textbg_name()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, textbg_nameKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(textbg_nameKey, out _textbg_name);
		}
		// Resets to the default value
		public void Reset_textbg_pos()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, textbg_posKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(textbg_posKey, out _textbg_pos);
		}
		// Resets to the default value
		public void Reset_scene()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, sceneKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(sceneKey, out _scene);
		}
		// Resets to the default value
		public void Reset_command()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, commandKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(commandKey, out _command);
		}
		// Resets to the default value
		public void Reset_face_image()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, face_imageKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(face_imageKey, out _face_image);
		}
		// Resets to the default value
		public void Reset_dialog_mode()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, dialog_modeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(dialog_modeKey, out _dialog_mode);
		}
		// Resets to the default value
		public void Reset_image_index()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, image_indexKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(image_indexKey, out _image_index);
		}
		// Resets to the default value
		public void Reset_extra_text()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, extra_textKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(extra_textKey, out _extra_text);
		}
		// Resets to the default value
		public void Reset_text()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, textKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(textKey, out _text);
		}
		// Resets to the default value
		public void Reset_deley()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, deleyKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(deleyKey, out _deley);
		}
		// Resets to the default value
		public void Reset_item_id()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, item_idKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(item_idKey, out _item_id);
		}
		// Resets to the default value
		public void Reset_item_count()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, item_countKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(item_countKey, out _item_count);
		}
		// Resets to the default value
		public void Reset_text_chinese()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, text_chineseKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(text_chineseKey, out _text_chinese);
		}
		// Resets to the default value
		public void Reset_extra_text_chinese()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, extra_text_chineseKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetString(extra_text_chineseKey, out _extra_text_chinese);
		}
		// Resets to the default value
		public void Reset_should_finish()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, should_finishKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(should_finishKey, out _should_finish);
		}
		// Resets to the default value
		public void Reset_should_not_finish()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, should_not_finishKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(should_not_finishKey, out _should_not_finish);
		}
		// Resets to the default value
		public void Reset_arrow_pos()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, arrow_posKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(arrow_posKey, out arrow_pos);
		}
		// Resets to the default value
		public void Reset_mask_pos()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, mask_posKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(mask_posKey, out mask_pos);
		}
		// Resets to the default value
		public void Reset_button_index()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, button_indexKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(button_indexKey, out button_index);
		}
		// Resets to the default value
		public void Reset_animation_type()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, animation_typeKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(animation_typeKey, out animation_type);
		}
		// Resets to the default value
		public void Reset_next_button_index()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, next_button_indexKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(next_button_indexKey, out next_button_index);
		}
		// Resets to the default value
		public void Reset_effect_level()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, effect_levelKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(effect_levelKey, out effect_level);
		}
		// Resets to the default value
		public void Reset_special_highlight()
		{
			// reset the value back to the default value (in local storage as well)
			GDEDataManager.ResetToDefault(_key, special_highlightKey);

			// synch the class with the new value in local storage
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(special_highlightKey, out special_highlight);
		}


		// Resets All Member Variables To Their Default Values and saves it to local storage
		// The data in DataStore reflects the default values
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, chapterKey);
			GDEDataManager.ResetToDefault(_key, stepKey);
			GDEDataManager.ResetToDefault(_key, levelKey);
			GDEDataManager.ResetToDefault(_key, planetKey);
			GDEDataManager.ResetToDefault(_key, arrow_nameKey);
			GDEDataManager.ResetToDefault(_key, mask_nameKey);
			GDEDataManager.ResetToDefault(_key, textbg_nameKey);
			GDEDataManager.ResetToDefault(_key, arrow_posKey);
			GDEDataManager.ResetToDefault(_key, mask_posKey);
			GDEDataManager.ResetToDefault(_key, textbg_posKey);
			GDEDataManager.ResetToDefault(_key, sceneKey);
			GDEDataManager.ResetToDefault(_key, button_indexKey);
			GDEDataManager.ResetToDefault(_key, animation_typeKey);
			GDEDataManager.ResetToDefault(_key, commandKey);
			GDEDataManager.ResetToDefault(_key, face_imageKey);
			GDEDataManager.ResetToDefault(_key, dialog_modeKey);
			GDEDataManager.ResetToDefault(_key, image_indexKey);
			GDEDataManager.ResetToDefault(_key, extra_textKey);
			GDEDataManager.ResetToDefault(_key, textKey);
			GDEDataManager.ResetToDefault(_key, next_button_indexKey);
			GDEDataManager.ResetToDefault(_key, deleyKey);
			GDEDataManager.ResetToDefault(_key, item_idKey);
			GDEDataManager.ResetToDefault(_key, item_countKey);
			GDEDataManager.ResetToDefault(_key, effect_levelKey);
			GDEDataManager.ResetToDefault(_key, special_highlightKey);
			GDEDataManager.ResetToDefault(_key, text_chineseKey);
			GDEDataManager.ResetToDefault(_key, extra_text_chineseKey);
			GDEDataManager.ResetToDefault(_key, should_finishKey);
			GDEDataManager.ResetToDefault(_key, should_not_finishKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		#endregion	// Mutators

	}
}
