/*
 * Wraps one tutorial row and, on SetData, splits it into two snapshots: TutorialStepToggle with
 * the id, level and planet, and TutorialStep with the arrow, mask, text, button, item and chapter
 * fields of the step. Chapter and Step are read live from the wrapped row, while StepToggle and
 * StepData are null until SetData runs and are rebuilt on each call. TutorialStep picks Simplified
 * Chinese or default text from the current I2 Localization language.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class GameDataTutorial : GDEDataWrapper<GameDataEditor.GDETutorialData>
{
    public override void SetData(GameDataEditor.GDETutorialData data)
    {
        base.SetData(data);

        // Both snapshots are built from the same row passed in here, so they share one Id.
        mStepToggle = new TutorialStepToggle(data);
        mStepData = new TutorialStep(data);
    }

    TutorialStepToggle mStepToggle;
    public TutorialStepToggle StepToggle
    {
        get
        {
            return mStepToggle;
        }
    }

    TutorialStep mStepData;
    public TutorialStep StepData
    {
        get
        {
            return mStepData;
        }
    }

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Chapter
    {
        get
        {
            return mGDEData.chapter;
        }
    }

    public int Step
    {
        get
        {
            return mGDEData.step;
        }
    }

    public class TutorialStepToggle
    {
        public int Id;
        public int Level;
        public int Planet;

        public TutorialStepToggle(GameDataEditor.GDETutorialData data)
        {
            Id = data.id;
            Level = data.level;
            Planet = data.planet;
        }
    }

    public class TutorialStep
    {
        /// <summary>
        /// Fields keep the row's values as read; several names differ from the row, e.g.
        /// AnimationMode from animation_type, ExtraString from extra_text, CurrentScene from scene,
        /// DeleyId from deley and ShouldFinishChapter from should_finish.
        /// </summary>
        public int Id;
        public string ArrowName;
        public string MaskName;
        public string TextBgName;
        public List<int> ArrowPos;
        public List<int> MaskPos;
        public string TextBgPos;
        public string CurrentScene;
        public List<int> ButtonIndex;
        public List<int> AnimationMode;
        public string Command;
        /// <summary>
        /// FaceImage, DialogMode and ImageIndex stay raw ints; no conversion happens here.
        /// </summary>
        public int FaceImage;
        public int DialogMode;
        public int ImageIndex;
        public string ExtraString;
        public int ItemId;
        public int ItemCount;
        public List<int> EffectLevels;
        public string Text;
        public List<int> NextButtonIndex;
        public int DeleyId;
        public List<int> SpecialHighlight;
        public string ChineseText;
        public string ChineseExtraText;
        public int ShouldFinishChapter;
        public int ShouldNotFinishChapter;

        public TutorialStep(GameDataEditor.GDETutorialData data)
        {
            Id = data.id;
            ArrowName = data.arrow_name;
            MaskName = data.mask_name;
            TextBgName = data.textbg_name;
            ArrowPos = data.arrow_pos;
            MaskPos = data.mask_pos;
            TextBgPos = data.textbg_pos;
            CurrentScene = data.scene;
            ButtonIndex = data.button_index;
            AnimationMode = data.animation_type;
            Command = data.command;
            FaceImage = data.face_image;
            DialogMode = data.dialog_mode;
            ImageIndex = data.image_index;
            ExtraString = data.extra_text;
            Text = data.text;
            NextButtonIndex = data.next_button_index;
            DeleyId = data.deley;
            ItemId = data.item_id;
            ItemCount = data.item_count;
            EffectLevels = data.effect_level;
            SpecialHighlight = data.special_highlight;
            ChineseText = data.text_chinese;
            ChineseExtraText = data.extra_text_chinese;
            ShouldFinishChapter = data.should_finish;
            ShouldNotFinishChapter = data.should_not_finish;
        }

        public string GetLocalizedText()
        {
            // The language name must match exactly; any other language, including other Chinese
            // variants, gets Text. If a row's ChineseText is empty, that empty text is what is
            // returned.
            if (I2.Loc.LocalizationManager.CurrentLanguage == "Chinese (Simplified)")
            {
                return ChineseText;
            }

            return Text;
        }

        public string GetLocalizedExtraText()
        {
            // Same choice as GetLocalizedText, here between ChineseExtraText and ExtraString.
            if (I2.Loc.LocalizationManager.CurrentLanguage == "Chinese (Simplified)")
            {
                return ChineseExtraText;
            }

            return ExtraString;
        }
    }
}
