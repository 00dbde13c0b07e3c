/*
 * Holds a set of string keys as public static fields on one class, grouped by the prefix in each
 * field name, such as Item, Treasures, Tutorial or Giftpack. The class declares no methods, so
 * code elsewhere reads the keys by naming the fields. Each value equals the field name with its
 * prefix and the first underscore removed, so Skill_random_bombing holds "random_bombing" and
 * Bonus_Bonus_3 holds "Bonus_3". The fields are neither const nor readonly, so they form shared
 * static state: a write to any of them from anywhere changes what every later reader gets.
 */
namespace GameDataEditor
{
    /// <summary>
    /// The class is not static and declares no constructor, so it can be instantiated, but an
    /// instance has no members beyond those of object; keys are reached through the type name, as
    /// GDEItemKeys.Tutorial_guide_5. Because these are static variables rather than const, their
    /// values are not copied into calling code at compile time, and they cannot serve as case
    /// labels in a switch statement or as attribute arguments, both of which need constants.
    /// </summary>
    public class GDEItemKeys
    {
		/// <summary>
		/// The Item group has 39 fields, and their numbering is not contiguous: item1 to item6,
		/// then item85 to item90, then item92 to item118. A key built as "item" plus a number, such
		/// as "item" + 7, is a string that no field here holds, so a loop over these keys has to
		/// follow the listed numbers rather than a plain range.
		/// </summary>
		public static string Item_item1 = "item1";
		public static string Item_item2 = "item2";
		public static string Item_item3 = "item3";
		public static string Item_item4 = "item4";
		public static string Item_item5 = "item5";
		public static string Item_item6 = "item6";
		/// <summary>
		/// Numbering resumes at 85 and runs in steps of one to item90; the number is appended to
		/// "item" with no padding or separator, so 85 gives "item85".
		/// </summary>
		public static string Item_item85 = "item85";
		public static string Item_item86 = "item86";
		public static string Item_item87 = "item87";
		public static string Item_item88 = "item88";
		public static string Item_item89 = "item89";
		public static string Item_item90 = "item90";
		/// <summary>
		/// After item90 the numbering skips to item92 and then runs without gaps through item118,
		/// 27 fields in this run.
		/// </summary>
		public static string Item_item92 = "item92";
		public static string Item_item93 = "item93";
		public static string Item_item94 = "item94";
		public static string Item_item95 = "item95";
		public static string Item_item96 = "item96";
		public static string Item_item97 = "item97";
		public static string Item_item98 = "item98";
		public static string Item_item99 = "item99";
		public static string Item_item100 = "item100";
		public static string Item_item101 = "item101";
		public static string Item_item102 = "item102";
		public static string Item_item103 = "item103";
		public static string Item_item104 = "item104";
		public static string Item_item105 = "item105";
		public static string Item_item106 = "item106";
		public static string Item_item107 = "item107";
		public static string Item_item108 = "item108";
		public static string Item_item109 = "item109";
		public static string Item_item110 = "item110";
		public static string Item_item111 = "item111";
		public static string Item_item112 = "item112";
		public static string Item_item113 = "item113";
		public static string Item_item114 = "item114";
		public static string Item_item115 = "item115";
		public static string Item_item116 = "item116";
		public static string Item_item117 = "item117";
		/// <summary>
		/// item118 is the highest Item number. Sorting these values as text does not give numeric
		/// order: "item100" comes before "item85" because the character '1' precedes '8', so
		/// numeric order needs the digits parsed out first.
		/// </summary>
		public static string Item_item118 = "item118";

		/// <summary>
		/// Treasures runs from treasure1 through treasure60 with no gaps, 60 fields, starting at 1
		/// rather than 0. A one-based number n maps to "treasure" + n, so n = 37 gives
		/// "treasure37"; a zero-based index i needs i + 1 first, so i = 0 gives "treasure1".
		/// </summary>
		public static string Treasures_treasure1 = "treasure1";
		public static string Treasures_treasure2 = "treasure2";
		public static string Treasures_treasure3 = "treasure3";
		public static string Treasures_treasure4 = "treasure4";
		public static string Treasures_treasure5 = "treasure5";
		public static string Treasures_treasure6 = "treasure6";
		public static string Treasures_treasure7 = "treasure7";
		public static string Treasures_treasure8 = "treasure8";
		public static string Treasures_treasure9 = "treasure9";
		public static string Treasures_treasure10 = "treasure10";
		public static string Treasures_treasure11 = "treasure11";
		public static string Treasures_treasure12 = "treasure12";
		public static string Treasures_treasure13 = "treasure13";
		public static string Treasures_treasure14 = "treasure14";
		public static string Treasures_treasure15 = "treasure15";
		public static string Treasures_treasure16 = "treasure16";
		public static string Treasures_treasure17 = "treasure17";
		public static string Treasures_treasure18 = "treasure18";
		public static string Treasures_treasure19 = "treasure19";
		public static string Treasures_treasure20 = "treasure20";
		public static string Treasures_treasure21 = "treasure21";
		public static string Treasures_treasure22 = "treasure22";
		public static string Treasures_treasure23 = "treasure23";
		public static string Treasures_treasure24 = "treasure24";
		public static string Treasures_treasure25 = "treasure25";
		public static string Treasures_treasure26 = "treasure26";
		public static string Treasures_treasure27 = "treasure27";
		public static string Treasures_treasure28 = "treasure28";
		public static string Treasures_treasure29 = "treasure29";
		public static string Treasures_treasure30 = "treasure30";
		public static string Treasures_treasure31 = "treasure31";
		public static string Treasures_treasure32 = "treasure32";
		public static string Treasures_treasure33 = "treasure33";
		public static string Treasures_treasure34 = "treasure34";
		public static string Treasures_treasure35 = "treasure35";
		public static string Treasures_treasure36 = "treasure36";
		public static string Treasures_treasure37 = "treasure37";
		public static string Treasures_treasure38 = "treasure38";
		public static string Treasures_treasure39 = "treasure39";
		public static string Treasures_treasure40 = "treasure40";
		public static string Treasures_treasure41 = "treasure41";
		public static string Treasures_treasure42 = "treasure42";
		public static string Treasures_treasure43 = "treasure43";
		public static string Treasures_treasure44 = "treasure44";
		public static string Treasures_treasure45 = "treasure45";
		public static string Treasures_treasure46 = "treasure46";
		public static string Treasures_treasure47 = "treasure47";
		public static string Treasures_treasure48 = "treasure48";
		public static string Treasures_treasure49 = "treasure49";
		public static string Treasures_treasure50 = "treasure50";
		public static string Treasures_treasure51 = "treasure51";
		public static string Treasures_treasure52 = "treasure52";
		public static string Treasures_treasure53 = "treasure53";
		public static string Treasures_treasure54 = "treasure54";
		public static string Treasures_treasure55 = "treasure55";
		public static string Treasures_treasure56 = "treasure56";
		public static string Treasures_treasure57 = "treasure57";
		public static string Treasures_treasure58 = "treasure58";
		public static string Treasures_treasure59 = "treasure59";
		/// <summary>
		/// treasure60 is the last Treasures key; "treasure" + 61 or any higher number is a string
		/// no field here holds.
		/// </summary>
		public static string Treasures_treasure60 = "treasure60";

        /// <summary>
        /// The lowercase value prefix is removed only once, and the stored keys keep the underscore
        /// before the number: value_value_n holds "value_n" for n from 1 through 120, 120 fields
        /// with no gaps. So value_value_42 holds "value_42", not "value_value_42" and not "42".
        /// </summary>
        public static string value_value_1 = "value_1";
		public static string value_value_2 = "value_2";
		public static string value_value_3 = "value_3";
		public static string value_value_4 = "value_4";
		public static string value_value_5 = "value_5";
		public static string value_value_6 = "value_6";
		public static string value_value_7 = "value_7";
		public static string value_value_8 = "value_8";
		public static string value_value_9 = "value_9";
		public static string value_value_10 = "value_10";
		public static string value_value_11 = "value_11";
		public static string value_value_12 = "value_12";
		public static string value_value_13 = "value_13";
		public static string value_value_14 = "value_14";
		public static string value_value_15 = "value_15";
		public static string value_value_16 = "value_16";
		public static string value_value_17 = "value_17";
		public static string value_value_18 = "value_18";
		public static string value_value_19 = "value_19";
		public static string value_value_20 = "value_20";
		public static string value_value_21 = "value_21";
		public static string value_value_22 = "value_22";
		public static string value_value_23 = "value_23";
		public static string value_value_24 = "value_24";
		public static string value_value_25 = "value_25";
		public static string value_value_26 = "value_26";
		public static string value_value_27 = "value_27";
		public static string value_value_28 = "value_28";
		public static string value_value_29 = "value_29";
		public static string value_value_30 = "value_30";
		public static string value_value_31 = "value_31";
		public static string value_value_32 = "value_32";
		public static string value_value_33 = "value_33";
		public static string value_value_34 = "value_34";
		public static string value_value_35 = "value_35";
		public static string value_value_36 = "value_36";
		public static string value_value_37 = "value_37";
		public static string value_value_38 = "value_38";
		public static string value_value_39 = "value_39";
		public static string value_value_40 = "value_40";
		public static string value_value_41 = "value_41";
		public static string value_value_42 = "value_42";
		public static string value_value_43 = "value_43";
		public static string value_value_44 = "value_44";
		public static string value_value_45 = "value_45";
		public static string value_value_46 = "value_46";
		public static string value_value_47 = "value_47";
		public static string value_value_48 = "value_48";
		public static string value_value_49 = "value_49";
		public static string value_value_50 = "value_50";
		public static string value_value_51 = "value_51";
		public static string value_value_52 = "value_52";
		public static string value_value_53 = "value_53";
		public static string value_value_54 = "value_54";
		public static string value_value_55 = "value_55";
		public static string value_value_56 = "value_56";
		public static string value_value_57 = "value_57";
		public static string value_value_58 = "value_58";
		public static string value_value_59 = "value_59";
		public static string value_value_60 = "value_60";
		public static string value_value_61 = "value_61";
		public static string value_value_62 = "value_62";
		public static string value_value_63 = "value_63";
		public static string value_value_64 = "value_64";
		public static string value_value_65 = "value_65";
		public static string value_value_66 = "value_66";
		public static string value_value_67 = "value_67";
		public static string value_value_68 = "value_68";
		public static string value_value_69 = "value_69";
		public static string value_value_70 = "value_70";
		public static string value_value_71 = "value_71";
		public static string value_value_72 = "value_72";
		public static string value_value_73 = "value_73";
		public static string value_value_74 = "value_74";
		public static string value_value_75 = "value_75";
		public static string value_value_76 = "value_76";
		public static string value_value_77 = "value_77";
		public static string value_value_78 = "value_78";
		public static string value_value_79 = "value_79";
		public static string value_value_80 = "value_80";
		public static string value_value_81 = "value_81";
		public static string value_value_82 = "value_82";
		public static string value_value_83 = "value_83";
		public static string value_value_84 = "value_84";
		public static string value_value_85 = "value_85";
		public static string value_value_86 = "value_86";
		public static string value_value_87 = "value_87";
		public static string value_value_88 = "value_88";
		public static string value_value_89 = "value_89";
		public static string value_value_90 = "value_90";
		public static string value_value_91 = "value_91";
		public static string value_value_92 = "value_92";
		public static string value_value_93 = "value_93";
		public static string value_value_94 = "value_94";
		public static string value_value_95 = "value_95";
		public static string value_value_96 = "value_96";
		public static string value_value_97 = "value_97";
		public static string value_value_98 = "value_98";
		public static string value_value_99 = "value_99";
		public static string value_value_100 = "value_100";
		public static string value_value_101 = "value_101";
		public static string value_value_102 = "value_102";
		public static string value_value_103 = "value_103";
		public static string value_value_104 = "value_104";
		public static string value_value_105 = "value_105";
		public static string value_value_106 = "value_106";
		public static string value_value_107 = "value_107";
		public static string value_value_108 = "value_108";
		public static string value_value_109 = "value_109";
		public static string value_value_110 = "value_110";
		public static string value_value_111 = "value_111";
		public static string value_value_112 = "value_112";
		public static string value_value_113 = "value_113";
		public static string value_value_114 = "value_114";
		public static string value_value_115 = "value_115";
		public static string value_value_116 = "value_116";
		public static string value_value_117 = "value_117";
		public static string value_value_118 = "value_118";
		public static string value_value_119 = "value_119";
		/// <summary>
		/// value_120 closes this series; numbers are unpadded, so the seventh key is "value_7" and
		/// not "value_007".
		/// </summary>
		public static string value_value_120 = "value_120";

        /// <summary>
        /// Only two ValueGroup fields exist. Their strings also begin with "value_", as the keys
        /// above do, so "value_group_1".StartsWith("value_") is true; telling a group key from a
        /// value key takes a check for "value_group_" before the check for "value_".
        /// </summary>
        public static string ValueGroup_value_group_1 = "value_group_1";
		public static string ValueGroup_value_group_2 = "value_group_2";

        /// <summary>
        /// The seven Group fields keep capital letters and inner underscores in their values
        /// exactly as in the field names after Group_. String equality in C#, and a Dictionary with
        /// string keys and the default comparer, are ordinal and case-sensitive, so "organic" does
        /// not match Group_Organic's value "Organic".
        /// </summary>
        public static string Group_Organic = "Organic";
		public static string Group_Facebook_Installs = "Facebook_Installs";
		public static string Group_Adwords_UAC_Installs = "Adwords_UAC_Installs";
		public static string Group_Apple_Search_Ads = "Apple_Search_Ads";
		public static string Group_Applovin_Installs = "Applovin_Installs";
		public static string Group_Instagram_Installs = "Instagram_Installs";
		/// <summary>
		/// This value ends with the whole value of the second Group field, so a test with EndsWith
		/// or Contains on that shorter value matches both fields; only exact equality keeps the two
		/// apart.
		/// </summary>
		public static string Group_Off_Facebook_Installs = "Off_Facebook_Installs";


		/// <summary>
		/// Event runs from event_0 through event_11, twelve fields, zero-based, so an index i maps
		/// straight to "event_" + i; i = 11 gives "event_11", and i = 12 gives a string no field
		/// here holds.
		/// </summary>
		public static string Event_event_0 = "event_0";
		public static string Event_event_1 = "event_1";
		public static string Event_event_2 = "event_2";
		public static string Event_event_3 = "event_3";
		public static string Event_event_4 = "event_4";
		public static string Event_event_5 = "event_5";
		public static string Event_event_6 = "event_6";
		public static string Event_event_7 = "event_7";
		public static string Event_event_8 = "event_8";
		public static string Event_event_9 = "event_9";
		public static string Event_event_10 = "event_10";
		public static string Event_event_11 = "event_11";

		/// <summary>
		/// Array is zero-based like Event but one longer, array_0 through array_12, thirteen
		/// fields, so a loop meant to reach every key runs while i &lt;= 12.
		/// </summary>
		public static string Array_array_0 = "array_0";
		public static string Array_array_1 = "array_1";
		public static string Array_array_2 = "array_2";
		public static string Array_array_3 = "array_3";
		public static string Array_array_4 = "array_4";
		public static string Array_array_5 = "array_5";
		public static string Array_array_6 = "array_6";
		public static string Array_array_7 = "array_7";
		public static string Array_array_8 = "array_8";
		public static string Array_array_9 = "array_9";
		public static string Array_array_10 = "array_10";
		public static string Array_array_11 = "array_11";
		public static string Array_array_12 = "array_12";

		/// <summary>
		/// The eight Skill values are plain words rather than numbered keys, so they cannot be
		/// built from an index and each has to be named. They carry no prefix, so "bomb" here and
		/// "bombbomb_range" in SkillRange are distinct strings even though the second contains the
		/// first twice; a Contains or StartsWith test on "bomb" would match both.
		/// </summary>
		public static string Skill_bomb = "bomb";
		public static string Skill_paint = "paint";
		public static string Skill_combo = "combo";
		public static string Skill_shuffle = "shuffle";
		public static string Skill_random_bombing = "random_bombing";
		public static string Skill_random_coloring = "random_coloring";
		public static string Skill_rocketing = "rocketing";
		public static string Skill_beecketing = "beecketing";


		/// <summary>
		/// The field names say Turntable but the values start with "reward": reward1 through
		/// reward8, one-based, eight fields. A slot n maps to "reward" + n with no underscore,
		/// unlike the "event_" form above, so n = 4 gives "reward4".
		/// </summary>
		public static string Turntable_reward1 = "reward1";
		public static string Turntable_reward2 = "reward2";
		public static string Turntable_reward3 = "reward3";
		public static string Turntable_reward4 = "reward4";
		public static string Turntable_reward5 = "reward5";
		public static string Turntable_reward6 = "reward6";
		public static string Turntable_reward7 = "reward7";
		public static string Turntable_reward8 = "reward8";

		/// <summary>
		/// Bonus is zero-based with seven fields, Bonus_0 through Bonus_6, and its values begin
		/// with a capital B, unlike most groups here. Index 6 gives "Bonus_6"; "bonus_6" would not
		/// equal it under ordinal comparison.
		/// </summary>
		public static string Bonus_Bonus_0 = "Bonus_0";
		public static string Bonus_Bonus_1 = "Bonus_1";
		public static string Bonus_Bonus_2 = "Bonus_2";
		public static string Bonus_Bonus_3 = "Bonus_3";
		public static string Bonus_Bonus_4 = "Bonus_4";
		public static string Bonus_Bonus_5 = "Bonus_5";
		public static string Bonus_Bonus_6 = "Bonus_6";


		/// <summary>
		/// The deblocking prefix is lowercase and its values are world1 through world6, one-based
		/// with no underscore, so world n is "world" + n and n = 0 gives a string no field here
		/// holds.
		/// </summary>
		public static string deblocking_world1 = "world1";
		public static string deblocking_world2 = "world2";
		public static string deblocking_world3 = "world3";
		public static string deblocking_world4 = "world4";
		public static string deblocking_world5 = "world5";
		public static string deblocking_world6 = "world6";

		/// <summary>
		/// ally_3 is declared before ally_2, but declaration order has no effect on any value: each
		/// field holds the string matching its own name, and the nine values cover ally_0 through
		/// ally_8 with no gaps. Code that lists these fields through reflection should sort by
		/// value, since Type.GetFields does not guarantee any order.
		/// </summary>
		public static string CharacterAlly_ally_0 = "ally_0";
		public static string CharacterAlly_ally_1 = "ally_1";
		public static string CharacterAlly_ally_3 = "ally_3";
		public static string CharacterAlly_ally_2 = "ally_2";
		public static string CharacterAlly_ally_4 = "ally_4";
		public static string CharacterAlly_ally_5 = "ally_5";
		public static string CharacterAlly_ally_6 = "ally_6";
		public static string CharacterAlly_ally_7 = "ally_7";
		public static string CharacterAlly_ally_8 = "ally_8";

		/// <summary>
		/// Notice has three one-based keys, notice_1 to notice_3. TeamReward follows with no blank
		/// line but is its own group.
		/// </summary>
		public static string Notice_notice_1 = "notice_1";
		public static string Notice_notice_2 = "notice_2";
		public static string Notice_notice_3 = "notice_3";
		/// <summary>
		/// TeamReward's values start with "team_" rather than anything containing "reward", so the
		/// field-name prefix is not part of the stored key. The series is zero-based, team_0
		/// through team_7, eight fields, so index 7 gives "team_7".
		/// </summary>
		public static string TeamReward_team_0 = "team_0";
		public static string TeamReward_team_1 = "team_1";
		public static string TeamReward_team_2 = "team_2";
		public static string TeamReward_team_3 = "team_3";
		public static string TeamReward_team_4 = "team_4";
		public static string TeamReward_team_5 = "team_5";
		public static string TeamReward_team_6 = "team_6";
		public static string TeamReward_team_7 = "team_7";

		/// <summary>
		/// SkillRange and SkillTarget keys are not numbered series; each is named on its own. The
		/// values keep their inner underscores and mixed case, so SkillRange_B_bingxing_range holds
		/// "B_bingxing_range" with its capital B.
		/// </summary>
		public static string SkillRange_B_bingxing_range = "B_bingxing_range";
		public static string SkillRange_bombbomb_range = "bombbomb_range";

		/// <summary>
		/// Two of the four SkillTarget values end in a number, 34 and 11. That number is part of
		/// the key text, not an index into any series here; the other two values carry no number.
		/// </summary>
		public static string SkillTarget_B_bingxing_target_34 = "B_bingxing_target_34";
		public static string SkillTarget_bombbomb_target = "bombbomb_target";
		public static string SkillTarget_transform_target_11 = "transform_target_11";
		public static string SkillTarget_graffitist = "graffitist";


		/// <summary>
		/// Tutorial is the largest zero-based series, guide_0 through guide_138, 139 fields with no
		/// gaps. An index i maps to "guide_" + i without padding, so i = 5 gives "guide_5" and i =
		/// 138 gives "guide_138"; 139 is past the end. Sorting these values as text puts "guide_10"
		/// before "guide_2", so numeric order needs the number parsed from after the underscore.
		/// </summary>
		public static string Tutorial_guide_0 = "guide_0";
		public static string Tutorial_guide_1 = "guide_1";
		public static string Tutorial_guide_2 = "guide_2";
		public static string Tutorial_guide_3 = "guide_3";
		public static string Tutorial_guide_4 = "guide_4";
		public static string Tutorial_guide_5 = "guide_5";
		public static string Tutorial_guide_6 = "guide_6";
		public static string Tutorial_guide_7 = "guide_7";
		public static string Tutorial_guide_8 = "guide_8";
		public static string Tutorial_guide_9 = "guide_9";
		public static string Tutorial_guide_10 = "guide_10";
		public static string Tutorial_guide_11 = "guide_11";
		public static string Tutorial_guide_12 = "guide_12";
		public static string Tutorial_guide_13 = "guide_13";
		public static string Tutorial_guide_14 = "guide_14";
		public static string Tutorial_guide_15 = "guide_15";
		public static string Tutorial_guide_16 = "guide_16";
		public static string Tutorial_guide_17 = "guide_17";
		public static string Tutorial_guide_18 = "guide_18";
		public static string Tutorial_guide_19 = "guide_19";
		public static string Tutorial_guide_20 = "guide_20";
		public static string Tutorial_guide_21 = "guide_21";
		public static string Tutorial_guide_22 = "guide_22";
		public static string Tutorial_guide_23 = "guide_23";
		public static string Tutorial_guide_24 = "guide_24";
		public static string Tutorial_guide_25 = "guide_25";
		public static string Tutorial_guide_26 = "guide_26";
		public static string Tutorial_guide_27 = "guide_27";
		public static string Tutorial_guide_28 = "guide_28";
		public static string Tutorial_guide_29 = "guide_29";
		public static string Tutorial_guide_30 = "guide_30";
		public static string Tutorial_guide_31 = "guide_31";
		public static string Tutorial_guide_32 = "guide_32";
		public static string Tutorial_guide_33 = "guide_33";
		public static string Tutorial_guide_34 = "guide_34";
		public static string Tutorial_guide_35 = "guide_35";
		public static string Tutorial_guide_36 = "guide_36";
		public static string Tutorial_guide_37 = "guide_37";
		public static string Tutorial_guide_38 = "guide_38";
		public static string Tutorial_guide_39 = "guide_39";
		public static string Tutorial_guide_40 = "guide_40";
		public static string Tutorial_guide_41 = "guide_41";
		public static string Tutorial_guide_42 = "guide_42";
		public static string Tutorial_guide_43 = "guide_43";
		public static string Tutorial_guide_44 = "guide_44";
		public static string Tutorial_guide_45 = "guide_45";
		public static string Tutorial_guide_46 = "guide_46";
		public static string Tutorial_guide_47 = "guide_47";
		public static string Tutorial_guide_48 = "guide_48";
		public static string Tutorial_guide_49 = "guide_49";
		public static string Tutorial_guide_50 = "guide_50";
		public static string Tutorial_guide_51 = "guide_51";
		public static string Tutorial_guide_52 = "guide_52";
		public static string Tutorial_guide_53 = "guide_53";
		public static string Tutorial_guide_54 = "guide_54";
		public static string Tutorial_guide_55 = "guide_55";
		public static string Tutorial_guide_56 = "guide_56";
		public static string Tutorial_guide_57 = "guide_57";
		public static string Tutorial_guide_58 = "guide_58";
		public static string Tutorial_guide_59 = "guide_59";
		public static string Tutorial_guide_60 = "guide_60";
		public static string Tutorial_guide_61 = "guide_61";
		public static string Tutorial_guide_62 = "guide_62";
		public static string Tutorial_guide_63 = "guide_63";
		public static string Tutorial_guide_64 = "guide_64";
		public static string Tutorial_guide_65 = "guide_65";
		public static string Tutorial_guide_66 = "guide_66";
		public static string Tutorial_guide_67 = "guide_67";
		public static string Tutorial_guide_68 = "guide_68";
		public static string Tutorial_guide_69 = "guide_69";
		public static string Tutorial_guide_70 = "guide_70";
		public static string Tutorial_guide_71 = "guide_71";
		public static string Tutorial_guide_72 = "guide_72";
		public static string Tutorial_guide_73 = "guide_73";
		public static string Tutorial_guide_74 = "guide_74";
		public static string Tutorial_guide_75 = "guide_75";
		public static string Tutorial_guide_76 = "guide_76";
		public static string Tutorial_guide_77 = "guide_77";
		public static string Tutorial_guide_78 = "guide_78";
		public static string Tutorial_guide_79 = "guide_79";
		public static string Tutorial_guide_80 = "guide_80";
		public static string Tutorial_guide_81 = "guide_81";
		public static string Tutorial_guide_82 = "guide_82";
		public static string Tutorial_guide_83 = "guide_83";
		public static string Tutorial_guide_84 = "guide_84";
		public static string Tutorial_guide_85 = "guide_85";
		public static string Tutorial_guide_86 = "guide_86";
		public static string Tutorial_guide_87 = "guide_87";
		public static string Tutorial_guide_88 = "guide_88";
		public static string Tutorial_guide_89 = "guide_89";
		public static string Tutorial_guide_90 = "guide_90";
		public static string Tutorial_guide_91 = "guide_91";
		public static string Tutorial_guide_92 = "guide_92";
		public static string Tutorial_guide_93 = "guide_93";
		public static string Tutorial_guide_94 = "guide_94";
		public static string Tutorial_guide_95 = "guide_95";
		public static string Tutorial_guide_96 = "guide_96";
		public static string Tutorial_guide_97 = "guide_97";
		public static string Tutorial_guide_98 = "guide_98";
		public static string Tutorial_guide_99 = "guide_99";
		/// <summary>
		/// From guide_100 on, the number has three digits and the key grows from 8 to 9 characters
		/// ("guide_99" is 8, "guide_100" is 9), which matters to any code that pads or slices keys
		/// by a fixed width.
		/// </summary>
		public static string Tutorial_guide_100 = "guide_100";
		public static string Tutorial_guide_101 = "guide_101";
		public static string Tutorial_guide_102 = "guide_102";
		public static string Tutorial_guide_103 = "guide_103";
		public static string Tutorial_guide_104 = "guide_104";
		public static string Tutorial_guide_105 = "guide_105";
		public static string Tutorial_guide_106 = "guide_106";
		public static string Tutorial_guide_107 = "guide_107";
		public static string Tutorial_guide_108 = "guide_108";
		public static string Tutorial_guide_109 = "guide_109";
		public static string Tutorial_guide_110 = "guide_110";
		public static string Tutorial_guide_111 = "guide_111";
		public static string Tutorial_guide_112 = "guide_112";
		public static string Tutorial_guide_113 = "guide_113";
		public static string Tutorial_guide_114 = "guide_114";
		public static string Tutorial_guide_115 = "guide_115";
		public static string Tutorial_guide_116 = "guide_116";
		public static string Tutorial_guide_117 = "guide_117";
		public static string Tutorial_guide_118 = "guide_118";
		public static string Tutorial_guide_119 = "guide_119";
		public static string Tutorial_guide_120 = "guide_120";
		public static string Tutorial_guide_121 = "guide_121";
		public static string Tutorial_guide_122 = "guide_122";
		public static string Tutorial_guide_123 = "guide_123";
		public static string Tutorial_guide_124 = "guide_124";
		public static string Tutorial_guide_125 = "guide_125";
		public static string Tutorial_guide_126 = "guide_126";
		public static string Tutorial_guide_127 = "guide_127";
		public static string Tutorial_guide_128 = "guide_128";
		public static string Tutorial_guide_129 = "guide_129";
		public static string Tutorial_guide_130 = "guide_130";
		public static string Tutorial_guide_131 = "guide_131";
		public static string Tutorial_guide_132 = "guide_132";
		public static string Tutorial_guide_133 = "guide_133";
		public static string Tutorial_guide_134 = "guide_134";
		public static string Tutorial_guide_135 = "guide_135";
		public static string Tutorial_guide_136 = "guide_136";
		public static string Tutorial_guide_137 = "guide_137";
		public static string Tutorial_guide_138 = "guide_138";

		/// <summary>
		/// Achievement holds one key, "Achievement_00", with a two-digit number. The value repeats
		/// the word Achievement because only the first Achievement and its underscore form the
		/// field-name prefix.
		/// </summary>
		public static string Achievement_Achievement_00 = "Achievement_00";

		/// <summary>
		/// The seven Diamond values run from IAP_00 to IAP_06 with two-digit zero padding, unlike
		/// the unpadded series elsewhere. Building a key from a number n takes "IAP_" +
		/// n.ToString("00"), so n = 3 gives "IAP_03"; plain "IAP_" + 3 gives "IAP_3", which no
		/// field here holds.
		/// </summary>
		public static string Diamond_IAP_00 = "IAP_00";
		public static string Diamond_IAP_01 = "IAP_01";
		public static string Diamond_IAP_02 = "IAP_02";
		public static string Diamond_IAP_03 = "IAP_03";
		public static string Diamond_IAP_04 = "IAP_04";
		public static string Diamond_IAP_05 = "IAP_05";
		public static string Diamond_IAP_06 = "IAP_06";
		/// <summary>
		/// Comic has three zero-based keys, Comic_0 through Comic_2, unpadded and capitalized.
		/// Giftpack starts directly after it with no blank line.
		/// </summary>
		public static string Comic_Comic_0 = "Comic_0";
		public static string Comic_Comic_1 = "Comic_1";
		public static string Comic_Comic_2 = "Comic_2";
		/// <summary>
		/// Giftpack's values start with "Pack_", not "Giftpack", and run one-based from Pack_1 to
		/// Pack_135 with no gaps, 135 fields. Pack n is "Pack_" + n, so n = 0 gives a string no
		/// field here holds and n = 135 is the last; a zero-based index i needs i + 1, giving
		/// "Pack_1" for i = 0.
		/// </summary>
		public static string Giftpack_Pack_1 = "Pack_1";
		public static string Giftpack_Pack_2 = "Pack_2";
		public static string Giftpack_Pack_3 = "Pack_3";
		public static string Giftpack_Pack_4 = "Pack_4";
		public static string Giftpack_Pack_5 = "Pack_5";
		public static string Giftpack_Pack_6 = "Pack_6";
		public static string Giftpack_Pack_7 = "Pack_7";
		public static string Giftpack_Pack_8 = "Pack_8";
		public static string Giftpack_Pack_9 = "Pack_9";
		public static string Giftpack_Pack_10 = "Pack_10";
		public static string Giftpack_Pack_11 = "Pack_11";
		public static string Giftpack_Pack_12 = "Pack_12";
		public static string Giftpack_Pack_13 = "Pack_13";
		public static string Giftpack_Pack_14 = "Pack_14";
		public static string Giftpack_Pack_15 = "Pack_15";
		public static string Giftpack_Pack_16 = "Pack_16";
		public static string Giftpack_Pack_17 = "Pack_17";
		public static string Giftpack_Pack_18 = "Pack_18";
		public static string Giftpack_Pack_19 = "Pack_19";
		public static string Giftpack_Pack_20 = "Pack_20";
		public static string Giftpack_Pack_21 = "Pack_21";
		public static string Giftpack_Pack_22 = "Pack_22";
		public static string Giftpack_Pack_23 = "Pack_23";
		public static string Giftpack_Pack_24 = "Pack_24";
		public static string Giftpack_Pack_25 = "Pack_25";
		public static string Giftpack_Pack_26 = "Pack_26";
		public static string Giftpack_Pack_27 = "Pack_27";
		public static string Giftpack_Pack_28 = "Pack_28";
		public static string Giftpack_Pack_29 = "Pack_29";
		public static string Giftpack_Pack_30 = "Pack_30";
		public static string Giftpack_Pack_31 = "Pack_31";
		public static string Giftpack_Pack_32 = "Pack_32";
		public static string Giftpack_Pack_33 = "Pack_33";
		public static string Giftpack_Pack_34 = "Pack_34";
		public static string Giftpack_Pack_35 = "Pack_35";
		public static string Giftpack_Pack_36 = "Pack_36";
		public static string Giftpack_Pack_37 = "Pack_37";
		public static string Giftpack_Pack_38 = "Pack_38";
		public static string Giftpack_Pack_39 = "Pack_39";
		public static string Giftpack_Pack_40 = "Pack_40";
		public static string Giftpack_Pack_41 = "Pack_41";
		public static string Giftpack_Pack_42 = "Pack_42";
		public static string Giftpack_Pack_43 = "Pack_43";
		public static string Giftpack_Pack_44 = "Pack_44";
		public static string Giftpack_Pack_45 = "Pack_45";
		public static string Giftpack_Pack_46 = "Pack_46";
		public static string Giftpack_Pack_47 = "Pack_47";
		public static string Giftpack_Pack_48 = "Pack_48";
		public static string Giftpack_Pack_49 = "Pack_49";
		public static string Giftpack_Pack_50 = "Pack_50";
		public static string Giftpack_Pack_51 = "Pack_51";
		public static string Giftpack_Pack_52 = "Pack_52";
		public static string Giftpack_Pack_53 = "Pack_53";
		public static string Giftpack_Pack_54 = "Pack_54";
		public static string Giftpack_Pack_55 = "Pack_55";
		public static string Giftpack_Pack_56 = "Pack_56";
		public static string Giftpack_Pack_57 = "Pack_57";
		public static string Giftpack_Pack_58 = "Pack_58";
		public static string Giftpack_Pack_59 = "Pack_59";
		public static string Giftpack_Pack_60 = "Pack_60";
		public static string Giftpack_Pack_61 = "Pack_61";
		public static string Giftpack_Pack_62 = "Pack_62";
		public static string Giftpack_Pack_63 = "Pack_63";
		public static string Giftpack_Pack_64 = "Pack_64";
		public static string Giftpack_Pack_65 = "Pack_65";
		public static string Giftpack_Pack_66 = "Pack_66";
		public static string Giftpack_Pack_67 = "Pack_67";
		public static string Giftpack_Pack_68 = "Pack_68";
		public static string Giftpack_Pack_69 = "Pack_69";
		public static string Giftpack_Pack_70 = "Pack_70";
		public static string Giftpack_Pack_71 = "Pack_71";
		public static string Giftpack_Pack_72 = "Pack_72";
		public static string Giftpack_Pack_73 = "Pack_73";
		public static string Giftpack_Pack_74 = "Pack_74";
		public static string Giftpack_Pack_75 = "Pack_75";
		public static string Giftpack_Pack_76 = "Pack_76";
		public static string Giftpack_Pack_77 = "Pack_77";
		public static string Giftpack_Pack_78 = "Pack_78";
		public static string Giftpack_Pack_79 = "Pack_79";
		public static string Giftpack_Pack_80 = "Pack_80";
		public static string Giftpack_Pack_81 = "Pack_81";
		public static string Giftpack_Pack_82 = "Pack_82";
		public static string Giftpack_Pack_83 = "Pack_83";
		public static string Giftpack_Pack_84 = "Pack_84";
		public static string Giftpack_Pack_85 = "Pack_85";
		public static string Giftpack_Pack_86 = "Pack_86";
		public static string Giftpack_Pack_87 = "Pack_87";
		public static string Giftpack_Pack_88 = "Pack_88";
		public static string Giftpack_Pack_89 = "Pack_89";
		public static string Giftpack_Pack_90 = "Pack_90";
		public static string Giftpack_Pack_91 = "Pack_91";
		public static string Giftpack_Pack_92 = "Pack_92";
		public static string Giftpack_Pack_93 = "Pack_93";
		public static string Giftpack_Pack_94 = "Pack_94";
		public static string Giftpack_Pack_95 = "Pack_95";
		public static string Giftpack_Pack_96 = "Pack_96";
		public static string Giftpack_Pack_97 = "Pack_97";
		public static string Giftpack_Pack_98 = "Pack_98";
		public static string Giftpack_Pack_99 = "Pack_99";
		/// <summary>
		/// From Pack_100 the number has three digits, so sorting the values as text places
		/// "Pack_100" before "Pack_11", because '0' precedes '1' at the first position where they
		/// differ.
		/// </summary>
		public static string Giftpack_Pack_100 = "Pack_100";
		public static string Giftpack_Pack_101 = "Pack_101";
		public static string Giftpack_Pack_102 = "Pack_102";
		public static string Giftpack_Pack_103 = "Pack_103";
		public static string Giftpack_Pack_104 = "Pack_104";
		public static string Giftpack_Pack_105 = "Pack_105";
		public static string Giftpack_Pack_106 = "Pack_106";
		public static string Giftpack_Pack_107 = "Pack_107";
		public static string Giftpack_Pack_108 = "Pack_108";
		public static string Giftpack_Pack_109 = "Pack_109";
		public static string Giftpack_Pack_110 = "Pack_110";
		public static string Giftpack_Pack_111 = "Pack_111";
		public static string Giftpack_Pack_112 = "Pack_112";
		public static string Giftpack_Pack_113 = "Pack_113";
		public static string Giftpack_Pack_114 = "Pack_114";
		public static string Giftpack_Pack_115 = "Pack_115";
		public static string Giftpack_Pack_116 = "Pack_116";
		public static string Giftpack_Pack_117 = "Pack_117";
		public static string Giftpack_Pack_118 = "Pack_118";
		public static string Giftpack_Pack_119 = "Pack_119";
		public static string Giftpack_Pack_120 = "Pack_120";
		public static string Giftpack_Pack_121 = "Pack_121";
		public static string Giftpack_Pack_122 = "Pack_122";
		public static string Giftpack_Pack_123 = "Pack_123";
		public static string Giftpack_Pack_124 = "Pack_124";
		public static string Giftpack_Pack_125 = "Pack_125";
		public static string Giftpack_Pack_126 = "Pack_126";
		public static string Giftpack_Pack_127 = "Pack_127";
		public static string Giftpack_Pack_128 = "Pack_128";
		public static string Giftpack_Pack_129 = "Pack_129";
		public static string Giftpack_Pack_130 = "Pack_130";
		public static string Giftpack_Pack_131 = "Pack_131";
		public static string Giftpack_Pack_132 = "Pack_132";
		public static string Giftpack_Pack_133 = "Pack_133";
		public static string Giftpack_Pack_134 = "Pack_134";
		/// <summary>
		/// Pack_135 is the last key in the class, which declares nothing but these string fields.
		/// </summary>
		public static string Giftpack_Pack_135 = "Pack_135";
	}
}
