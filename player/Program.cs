// The host's part of starting the game, as Unity's player does it: registers the scenes (each a root object
// with its script), loads the first one, runs frames paced to the clock, and reads commands from its input:
//   tap <hierarchy path>   pointer down, up and click on that object ("Name[2]": the third of that name)
//   wait <seconds>         lets the game run
//   screen                 prints the active texts, buttons and other tappable objects (board nodes)
//   open <link>            the app is opened by a link (a gift link: ...?type=<t>&code=<code>)
//   type <path> <text>     types the text into that input field and leaves it; for a dropdown, the text is the
//                          index of the option to choose
//   quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Data flows one way through this class: RegisterScenes hands the Scenes table to the engine, and
/// Main loads the first entry and then alternates between console commands and paced frames. Each
/// command handler reaches game objects only through Find. Find reads the same path format that
/// PathOf writes, so any path printed by screen can be pasted into tap or type. The clock and
/// nextFrame fields are the only state shared between calls. Every route that advances the game
/// goes through Frame, so a wait, a tap and an idle loop all keep the same pace.
/// </summary>
public static class Program
{
	/// <summary>The camera that every scene has.</summary>
	const string MainCamera = """{"name":"Main Camera","tag":"MainCamera","components":["Camera"]}""";

	/// <summary>The map's right column: tabs that slide it in with the friends' mail, the system mail, the
	/// map index or the settings (GameMailMain), and a shield that slides it out.</summary>
	const string RightColumn = """
		{"name":"RightColume","components":["RectTransform",{"type":"DOTweenAnimation","fields":{"id":"1","duration":0.3}},
			{"type":"DOTweenAnimation","fields":{"id":"2","duration":0.3,"onComplete":{"m_PersistentCalls":[{"target":{"child":"","component":"UIRightColume"},"method":"MoveOutComplete"}]}}},
			{"type":"UIRightColume","fields":{"shield":{"child":"Shield"}}},
			{"type":"GameMailMain","fields":{"systemMailsGrid":{"child":"SystemMails/Grid"},"friendMailsGrid":{"child":"FriendMails/Grid"},"mailPrefab":{"prefab":"UI/Menu/Cells/MailItem"},
				"selectFriendGrid":{"child":"RequestStamina/Grid"},"selectFriendPrefab":{"prefab":"UI/Menu/Cells/MailRequestItem"},"requestStaminaInfo":{"child":"RequestStamina/Info"},
				"systemMailsView":{"child":"SystemMails"},"friendMailsView":{"child":"FriendMails"},"mapIndexView":{"child":"MapIndex"},"settingView":{"child":"Setting"},
				"requestStaminaView":{"child":"RequestStamina"},"friendMailNew":{"child":"Tabs/FriendTab/New"},"friendToggle":{"child":"Tabs/FriendTab"}}}],"children":[
			{"name":"Shield","active":false,"components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIRightColume"},"method":"OnShieldClick"}]}}}]},
			{"name":"Tabs","components":["RectTransform","ToggleGroup"],"children":[
				{"name":"FriendTab","components":["RectTransform","Image",{"type":"Toggle","fields":{"onValueChanged":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"OnShowFriendMails"}]}}},
					{"type":"UIRightColumeTab","fields":{"Colume":{"child":"../.."},"Arrow":{"child":"Arrow"}}}],"children":[{"name":"Arrow","active":false,"components":["RectTransform","Image"]},{"name":"New","components":["RectTransform","Image"]}]},
				{"name":"SystemTab","components":["RectTransform","Image",{"type":"Toggle","fields":{"onValueChanged":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"OnShowSystemMails"}]}}},
					{"type":"UIRightColumeTab","fields":{"Colume":{"child":"../.."},"Arrow":{"child":"Arrow"}}}],"children":[{"name":"Arrow","active":false,"components":["RectTransform","Image"]}]},
				{"name":"MapTab","components":["RectTransform","Image",{"type":"Toggle","fields":{"onValueChanged":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"OnShowMapIndex"}]}}},
					{"type":"UIRightColumeTab","fields":{"Colume":{"child":"../.."},"Arrow":{"child":"Arrow"}}}],"children":[{"name":"Arrow","active":false,"components":["RectTransform","Image"]}]},
				{"name":"SettingTab","components":["RectTransform","Image",{"type":"Toggle","fields":{"onValueChanged":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"OnShowSetting"}]}}},
					{"type":"UIRightColumeTab","fields":{"Colume":{"child":"../.."},"Arrow":{"child":"Arrow"}}}],"children":[{"name":"Arrow","active":false,"components":["RectTransform","Image"]}]}]},
			{"name":"FriendMails","components":["RectTransform",{"type":"UIFriendMailView","fields":{"nonEmptyGroup":{"child":"List"},"emptyGroup":{"child":"Empty"},"mailItemPrefab":{"prefab":"UI/Menu/Cells/MailItem"},"grid":{"child":"List"}}}],"children":[
				{"name":"List","components":["RectTransform","GridLayoutGroup"]},{"name":"Empty","components":["RectTransform","Text"]},{"name":"Grid","components":["RectTransform","GridLayoutGroup"]},
				{"name":"RequestStaminaButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"OnRequestStamina"}]}}}]}]},
			{"name":"SystemMails","components":["RectTransform"],"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]}]},
			{"name":"MapIndex","components":["RectTransform",{"type":"UIMapIndexView","fields":{"scrollRect":{"child":""},"grid":{"child":"Grid"},"mapCell":{"prefab":"UI/Menu/Cells/MapCell"},"mapSelfCell":{"prefab":"UI/Menu/Cells/MapSelfCell"}}}],"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]}]},
			{"name":"Setting","components":["RectTransform"]},
			{"name":"RequestStamina","active":false,"components":["RectTransform"],"children":[
				{"name":"Info","components":["RectTransform","Text"]},{"name":"Grid","components":["RectTransform","GridLayoutGroup"]},
				{"name":"SendButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"OnSendRequestStamina"}]}}}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"GameMailMain"},"method":"HidderRequestStaminaView"}]}}}]}]}]}
		""";

	/// <summary>A scene's root object named after its script, with the script's field values and the
	/// children that a scene holds beyond the blank placeholders, described as a prefab is.</summary>
	static string Root(string script, string fields = "{}", string children = "[]")
	{
		// The script name becomes both the object's name and the type of its only component. The
		// fields and children strings are pasted in verbatim, so each must already be valid JSON:
		// fields an object, children an array. In this $$ raw string a doubled brace opens a hole
		// and a single brace is literal. For example, Root("GameMailMain", "{}", "[]") yields
		// {"name":"GameMailMain","components":[{"type":"GameMailMain","fields":{}}],"children":[]}.
		// Because the root bears its script's name and type, a direct child can reach it as
		// {"child":"..","component":<script>}, as the buttons in the table do.
		return $$"""{"name":"{{script}}","components":[{"type":"{{script}}","fields":{{fields}}}],"children":{{children}}}""";
	}

	/// <summary>Each scene by name, with its root objects.</summary>
	static readonly (string scene, string roots)[] Scenes =
	{
		("GameLoading", "[" + MainCamera + "," + Root("GameInitLoading", """
			{"CurrentSceneType":"GameStarting","Pools":[{"prefab":"Pool/PoolBoss"}],
			"prefabs":[{"prefab":"Managers/GameSoundManager"},{"prefab":"Managers/SceneFader"},{"prefab":"Managers/Services"},
				{"prefab":"Managers/AdsUtility"},{"prefab":"Managers/NotificationUtility"}],
			"SpinPrefab":{"prefab":"UI/Menu/SpinView"}}
			""", """
			[{"name":"Content","components":["Animator"]},
			{"name":"JumpToNextScene1","components":["Button"],"children":[{"name":"Text","components":[{"type":"Text","fields":{"m_Text":"Play"}}]}]},
			{"name":"JumpToNextScene2","components":["Button"],"children":[{"name":"Text","components":["Text"]}]},
			{"name":"SpecialLevelButton","components":[{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameInitLoading"},"method":"OnStartSpecialLevel"}]}}}]},
			{"name":"ShopButton","components":["RectTransform",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameInitLoading"},"method":"PressShopDiamond"}]}}}]},
			{"name":"SettingButton","components":["RectTransform",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameInitLoading"},"method":"ShowSettingView"}]}}}]},
			{"name":"TeamButton","components":["RectTransform",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameInitLoading"},"method":"ShowTeamView"}]}}}]},
			{"name":"PackSaleButton","components":["UIPackSale",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"","component":"UIPackSale"},"method":"OnClick"}]}}}]}]
			""") + "]"),
		("GameMainMenu", "[" + MainCamera + "," + Root("GameMenuMain", """
			{"CurrentSceneType":"GameMainMenu","Pools":[{"prefab":"Pool/PoolBoss"}],"LevelPrefeb":{"prefab":"Pool/GameLevel"},
			"levelSprites":[{},{},{},{}],"levelStars":[{},{},{}],"MapScroller":{"child":"MapCanvas/MapScroller"},"WorldGrid":{"child":"MapCanvas/MapScroller/WorldGrid"},
			"PlayerIcon":{"prefab":"UI/Menu/PlayerIcon"}}
			""", """
			[{"name":"GameTutorialMain","components":["GameTutorialMain"]},
			{"name":"CheatButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameMenuMain"},"method":"ShowCheatPanel"}]}}}]},
			{"name":"mapHud","components":["RectTransform",{"type":"UIMapHud","fields":{"StaminaEffectTime":{"min":5,"max":10},"DiamondEffectTime":{"min":5,"max":10}}}],"children":[
				{"name":"staminaText","components":["RectTransform","Text"]},
				{"name":"StaminaButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"AddStamina"}]}}}]},
				{"name":"AddStaminaPlus","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"AddStamina"}]}}}]},
				{"name":"planetButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"LoadPlanet"}]}}}]},
				{"name":"skinButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"LoadSkinChoose"}]}}}]},
				{"name":"settingButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"LoadSetting"}]}}}]},
				{"name":"mailButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"LoadMail"}]}}}]},
				{"name":"achievementButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"LoadAchievement"}]}}}]},
				{"name":"friendButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIMapHud"},"method":"LoadFriend"}]}}}]},
				{"name":"ClawMachine","components":["RectTransform","Image","UIMapLottory",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"","component":"UIMapLottory"},"method":"PressLottoryButton"}]}}}]},
				{"name":"topMenu","components":["RectTransform","UIResourceTopMenu"],"children":[
					{"name":"diamond","components":["RectTransform"],"children":[{"name":"Text","components":["RectTransform","Text"]}]},
					{"name":"diamondIcon","components":["RectTransform","Image","Animator"]},
					{"name":"diamondButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIResourceTopMenu"},"method":"AddDiamond"}]}}}]}]},
				{"name":"expandGrid","components":["RectTransform","GridLayoutGroup"],"children":[
					{"name":"kitchenButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadKitchen"}]}}}]},
					{"name":"itemButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadItem"}]}}}]},
					{"name":"questButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadQuest"}]}}}]},
					{"name":"petButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadPetView"}]}}}]},
					{"name":"challengeButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadChallengeView"}]}}}]},
					{"name":"shopButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadShop"}]}}}]},
					{"name":"emailButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadEmail"}]}}}]},
					{"name":"chapterButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIMapHud"},"method":"LoadChapter"}]}}}]}]}]},
			{"name":"TutorMap","components":["RectTransform"],"active":false,"children":[
				{"name":"World","components":["RectTransform",{"type":"UIMapWorld","fields":{"LevelLayer":{"child":"Levels"},"LevelList":[
					{"x":-120,"y":-580,"z":0},{"x":0,"y":-540,"z":0},{"x":120,"y":-500,"z":0},{"x":-120,"y":-460,"z":0},{"x":0,"y":-420,"z":0},{"x":120,"y":-380,"z":0},
					{"x":-120,"y":-340,"z":0},{"x":0,"y":-300,"z":0},{"x":120,"y":-260,"z":0},{"x":-120,"y":-220,"z":0},{"x":0,"y":-180,"z":0},{"x":120,"y":-140,"z":0},
					{"x":-120,"y":-100,"z":0},{"x":0,"y":-60,"z":0},{"x":120,"y":-20,"z":0}]}}],"children":[
					{"name":"Levels","components":["RectTransform"]}]}]},
			{"name":"MapCanvas","components":["RectTransform",{"type":"CanvasScaler","fields":{"m_ReferenceResolution":{"x":720,"y":1280}}}],"children":[
				{"name":"MapScroller","components":[{"type":"RectTransform","fields":{"mLocalPosition":{"x":0,"y":-640,"z":0}}}],"active":false,"children":[
					{"name":"WorldGrid","components":["RectTransform","GridLayoutGroup","GridEx"]}]}]},
			{"name":"PlanetIndex","components":["RectTransform"],"children":[
				{"name":"Planets","components":["RectTransform",{"type":"ScrollRect","fields":{"m_Content":{"child":"Grid"},"m_Vertical":false}},"CenterOnChild",
					{"type":"UIPlanetIndexView","fields":{"planetGrid":{"child":"Grid"},"planetPrefab":{"prefab":"UI/Menu/Cells/PlanetCell"},"centerFunc":{"child":""}}}],"children":[
					{"name":"Grid","components":["RectTransform","HorizontalLayoutGroup"]}]},
				{"name":"WorldGate2","components":["RectTransform",{"type":"UIMapWorld","fields":{"worldNum":2}}]}]},
			{"name":"LoadLevelView","components":["RectTransform",{"type":"UILoadLevelView","fields":{"enterAnimation":{"child":"EnterAnimation"},"userRankPrefab":{"prefab":"UI/Menu/Cells/RankUser"},
				"charSprites":[{},{},{},{},{},{},{},{},{}],"targetSprites":[{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{},{}],
				"buttons":[{"child":"startLevleBtn"},{"child":"CloseButton"},{"child":"charButton"}]}}],"active":false,"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"EnterAnimation","components":["RectTransform",{"type":"DOTweenAnimation","fields":{"id":"1","onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILoadLevelView"},"method":"MoveInComplete"}]}}},{"type":"DOTweenAnimation","fields":{"id":"2","onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILoadLevelView"},"method":"PostClose"}]}}}]},
				{"name":"levelTargets","components":["RectTransform","GridLayoutGroup"],"children":[
					{"name":"Target0","components":["RectTransform"],"children":[{"name":"Image","components":["RectTransform","Image"]}]},
					{"name":"Target1","components":["RectTransform"],"children":[{"name":"Image","components":["RectTransform","Image"]}]},
					{"name":"Target2","components":["RectTransform"],"children":[{"name":"Image","components":["RectTransform","Image"]}]},
					{"name":"Target3","components":["RectTransform"],"children":[{"name":"Image","components":["RectTransform","Image"]}]}]},
				{"name":"startLevleBtn","components":["RectTransform","Image","Button"]},
				{"name":"StartBoost0","components":["RectTransform","Image",{"type":"UIItem","fields":{"itemSprites":[{}]}},{"type":"UIStartBoost","fields":{"ItemId":402}},
					{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILoadLevelView"},"method":"SetItemCallBack","objectArgument":{"child":"","component":"UIItem"}},{"target":{"child":"","component":"UIStartBoost"},"method":"OnBoosterSelected"}]}}}],"children":[
					{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]},{"name":"checkImg","components":["RectTransform","Image"]}]},
				{"name":"charButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILoadLevelView"},"method":"ChangeChar"}]}}}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILoadLevelView"},"method":"Close"}]}}}]}]},
			{"name":"LottoryView","components":["RectTransform",{"type":"Animator","fields":{"states":[{"name":"Idle","transitions":[{"when":"Big","to":"Big"},{"when":"Small","to":"Small"}]},{"name":"Big","length":2,"events":[{"time":2,"functionName":"CloseView"}]},{"name":"Small","length":2,"events":[{"time":2,"functionName":"CloseView"}]}],"anyState":[{"when":"Reset","to":"Idle"}]}},
				{"type":"UILottory","fields":{"anim":{"child":""},"Buttons":[{"child":"PaidButton"},{"child":"CloseButton"},{"child":"leftArrow"},{"child":"rightArrow"}],"locators":[{"child":"PaidButton"}]}}],"active":false,"children":[
				{"name":"PaidButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILottory"},"method":"StartLottoryPaid","argument":"true"}]}}}]},
				{"name":"FreeButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILottory"},"method":"StartLottoryFree"}]}}}]},
				{"name":"leftArrow","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILottory"},"method":"CharMoveLeft"}]}}}]},
				{"name":"rightArrow","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILottory"},"method":"CharMoveRight"}]}}}]},
				{"name":"PreviewButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILottory"},"method":"ShowOverview"}]}}}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UILottory"},"method":"CloseView"}]}}}]}]}]
			""") + "," + RightColumn + "]"),
		("PuzzleGame", "[" + MainCamera + "," + Root("GameMain", """
			{"CurrentSceneType":"GamePuzzleMain","Pools":[{"prefab":"Pool/PoolBoss"}],"puzzleStars":null,"CounterPrefabs":[
				{"prefab":"Puzzle/Counter/CounterRound"},{"prefab":"Puzzle/Counter/CounterSquare"},{"prefab":"Puzzle/Counter/CounterRocket"},
				{"prefab":"Puzzle/Counter/CounterBubble"},{"prefab":"Puzzle/Counter/CounterNone"}]}
			""", """
			[{"name":"GameTutorialMain","components":[{"type":"GameTutorialMain","fields":{"components":{"child":"Components"}}}],
				"children":[{"name":"Components","components":["RectTransform"]}]},
			{"name":"GameScene","components":["RectTransform",
				{"type":"GamePuzzleScene","fields":{
					"BlockPrefab":{"prefab":"Puzzle/PuzzleBlock"},
					"MoleHoleBlockPrefab":{"prefab":"Puzzle/PuzzleBlockMoleHole"}}}]},
			{"name":"puzzleHub","components":["RectTransform",
				{"type":"Animator","fields":{"states":[
					{"name":"Show","transitions":[{"when":"HideAll","to":"HideAll"},{"when":"HideBottom","to":"HideBottom"},{"when":"HideTop","to":"HideTop"}]},
					{"name":"HideBottom","length":0.5,"events":[{"time":0.5,"functionName":"BottomHideFinish"}],"transitions":[{"when":"HideAll","to":"HideAll"},{"when":"HideBottom","value":"false","to":"Show"}]},
					{"name":"HideTop","transitions":[{"when":"HideAll","to":"HideAll"},{"when":"HideTop","value":"false","to":"Show"}]},
					{"name":"HideAll","transitions":[{"when":"HideAll","value":"false","to":"Show"}]}]}},"UIPuzzleHub"],"children":[
				{"name":"pauseButton","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzleHub"},"method":"ShowPauseView"}]}}}]},
				{"name":"Score","components":["RectTransform","GrowingNumber",
					{"type":"PuzzleStarsAndSocre","fields":{
						"scroeBar":{"child":"Bar"},
						"scoreTexts":[{"child":"Digits/0"},{"child":"Digits/1"},{"child":"Digits/2"},{"child":"Digits/3"},{"child":"Digits/4"},{"child":"Digits/5"}],
						"GrowingParticlePrefeb":{"prefab":"Puzzle/GrowingParticle"},
						"starsList":[{"child":"Star1"},{"child":"Star2"},{"child":"Star3"}]}}],"children":[
					{"name":"NumberText","components":["RectTransform","Text"]},
					{"name":"Bar","components":["RectTransform","Image"]},
					{"name":"Digits","components":["RectTransform"],"children":[
						{"name":"0","components":["RectTransform","Text"]},
						{"name":"1","components":["RectTransform","Text"]},
						{"name":"2","components":["RectTransform","Text"]},
						{"name":"3","components":["RectTransform","Text"]},
						{"name":"4","components":["RectTransform","Text"]},
						{"name":"5","components":["RectTransform","Text"]}]},
					{"name":"Star1","components":["RectTransform","Image"],"children":[
						{"name":"Lit","components":["RectTransform","Image"],"active":false}]},
					{"name":"Star2","components":["RectTransform","Image"],"children":[
						{"name":"Lit","components":["RectTransform","Image"],"active":false}]},
					{"name":"Star3","components":["RectTransform","Image"],"children":[
						{"name":"Lit","components":["RectTransform","Image"],"active":false}]}]},
				{"name":"Moves","components":["RectTransform","Animator",{"type":"PuzzleLimit","fields":{"Type":"Move"}}],"children":[
					{"name":"backNumber","components":["RectTransform",
						{"type":"ImageFontSetter","fields":{
							"ThreeDigitGroup":[{"child":"D0/Digit"},{"child":"D1/Digit"},{"child":"D2/Digit"}],
							"FontSprites":[{},{},{},{},{},{},{},{},{},{}]}}],"children":[
						{"name":"D0","components":["RectTransform"],"children":[{"name":"Digit","components":["RectTransform","Image"]}]},
						{"name":"D1","components":["RectTransform"],"children":[{"name":"Digit","components":["RectTransform","Image"]}]},
						{"name":"D2","components":["RectTransform"],"children":[{"name":"Digit","components":["RectTransform","Image"]}]}]},
					{"name":"realNumber","components":["RectTransform",
						{"type":"ImageFontSetter","fields":{
							"ThreeDigitGroup":[{"child":"D0/Digit"},{"child":"D1/Digit"},{"child":"D2/Digit"}],
							"FontSprites":[{},{},{},{},{},{},{},{},{},{}]}}],"children":[
						{"name":"D0","components":["RectTransform"],"children":[{"name":"Digit","components":["RectTransform","Image"]}]},
						{"name":"D1","components":["RectTransform"],"children":[{"name":"Digit","components":["RectTransform","Image"]}]},
						{"name":"D2","components":["RectTransform"],"children":[{"name":"Digit","components":["RectTransform","Image"]}]}]}]},
				{"name":"LastStepsNotice","components":["RectTransform","UILastStepsNotice"]},
				{"name":"HammerAnimator","components":["RectTransform","Animator"],"children":[
					{"name":"Hammer","components":["RectTransform","Image","Button","Canvas",
						{"type":"PuzzleItemItem","fields":{"ItemId":401,"Number":{"child":"NumberGroup/Number"},"PlusGroup":{"child":"PlusGroup"},"NumberGroup":{"child":"NumberGroup"},"freeLabel":{"child":"freeLabel"},"bg":{"child":""}}}],"children":[
						{"name":"Particle","components":["RectTransform","ParticleSystem"]},
						{"name":"PlusGroup","components":["RectTransform","Image"]},
						{"name":"NumberGroup","components":["RectTransform","Image"],"children":[
							{"name":"Number","components":["RectTransform","Text","Outline"]}]},
						{"name":"freeLabel","components":["RectTransform"],"active":false}]}]},
				{"name":"PlusSteps","components":["RectTransform","Image","Button","Canvas",{"type":"PuzzleItemStep","fields":{"StepToAdd":5}}],"children":[
					{"name":"Particle","components":["RectTransform","ParticleSystem"]}]},
				{"name":"Shuffle","components":["RectTransform","Image","Button","Canvas","PuzzleItemResetPuzzle"],"children":[
					{"name":"Particle","components":["RectTransform","ParticleSystem"]}]}]},
			{"name":"AllyCD","components":["RectTransform","Animator",{"type":"UIAllyCD","fields":{"ElementsSprites":[{},{},{},{},{},{}]}}]},
			{"name":"GameTargeting","components":["RectTransform",
				{"type":"Animator","fields":{"states":[
					{"name":"Idle","transitions":[{"when":"bShow","to":"In"}]},
					{"name":"In","length":1.5,"events":[{"time":1.5,"functionName":"OnTargetInComplete"}],"transitions":[{"when":"bShow","value":"false","to":"Out"}]},
					{"name":"Out","length":0.5,"events":[{"time":0.5,"functionName":"OnTargetOutComplete"}],"next":"Idle"}]}},"UIGameTargeting"],"children":[
				{"name":"Grid","components":["RectTransform","GridLayoutGroup"]},
				{"name":"Mask","components":["RectTransform","Image"]}]},
			{"name":"PlayerAdmire","active":false,"components":["RectTransform","UIPlayerAdmire"],"children":[
				{"name":"Good","active":false,"components":["RectTransform","Image"],"children":[
					{"name":"Text","components":["RectTransform",{"type":"Text","fields":{"m_Text":"Good"}}]}]},
				{"name":"Excellent","active":false,"components":["RectTransform","Image"],"children":[
					{"name":"Text","components":["RectTransform",{"type":"Text","fields":{"m_Text":"Excellent"}}]}]},
				{"name":"Amazing","active":false,"components":["RectTransform","Image"],"children":[
					{"name":"Text","components":["RectTransform",{"type":"Text","fields":{"m_Text":"Amazing"}}]}]}]},
			{"name":"UIPallete","active":false,"components":["RectTransform","UIPuzzlePallete"],"children":[
				{"name":"Close","components":["RectTransform","Image","Button"]},
				{"name":"bottom","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{"id":"1","duration":0.3}},
					{"type":"DOTweenAnimation","fields":{"id":"2","duration":0.3,"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzlePallete"},"method":"Hide"}]}}}],"children":[
					{"name":"Purple","components":["RectTransform","Image","Button",{"type":"UIPalleteElement","fields":{"Value":"Purple"}}]},
					{"name":"Yellow","components":["RectTransform","Image","Button",{"type":"UIPalleteElement","fields":{"Value":"Yellow"}}]},
					{"name":"Green","components":["RectTransform","Image","Button",{"type":"UIPalleteElement","fields":{"Value":"Green"}}]},
					{"name":"Blue","components":["RectTransform","Image","Button",{"type":"UIPalleteElement","fields":{"Value":"Blue"}}]},
					{"name":"Red","components":["RectTransform","Image","Button",{"type":"UIPalleteElement","fields":{"Value":"Red"}}]},
					{"name":"Orange","components":["RectTransform","Image","Button",{"type":"UIPalleteElement","fields":{"Value":"Orange"}}]}]}]},
			{"name":"PickingMask","active":false},
			{"name":"GlobalMask","active":false},
			{"name":"PauseView","components":["RectTransform",
				{"type":"Animator","fields":{"states":[
					{"name":"Hidden","transitions":[{"when":"bShow","to":"Show"}]},
					{"name":"Show","length":0.3,"events":[{"time":0.3,"functionName":"PostShow"}],"transitions":[{"when":"bShow","value":"false","to":"Hide"}]},
					{"name":"Hide","length":0.3,"events":[{"time":0.3,"functionName":"HideMask"}],"next":"Hidden"}]}},
				{"type":"UIPuzzleGamePause","fields":{
					"Musics":[{"child":"Mask/Music0"},{"child":"Mask/Music1"}],
					"Sounds":[{"child":"Mask/Sound0"},{"child":"Mask/Sound1"}],
					"Version":null,
					"DataVersion":null,
					"Client":null,
					"FacebookID":null,
					"settingMark":null}}],"children":[
				{"name":"Mask","active":false,"components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzleGamePause"},"method":"Close"}]}}}],"children":[
					{"name":"Music0","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"MusicBtn"}]}}}]},
					{"name":"Music1","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"MusicBtn"}]}}}]},
					{"name":"Sound0","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"SoundBtn"}]}}}]},
					{"name":"Sound1","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"SoundBtn"}]}}}]},
					{"name":"Continue","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"Close"}]}}}]},
					{"name":"Restart","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"ResetLevel"}]}}}]},
					{"name":"Quit","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIPuzzleGamePause"},"method":"QuitLevel"}]}}}]}]}]},
			{"name":"LeaveConfirmationView","active":false,"components":["RectTransform",
				{"type":"UISettingView","fields":{
					"Musics":[{"child":"Music0"},{"child":"Music1"}],
					"Sounds":[{"child":"Sound0"},{"child":"Sound1"}],
					"FreeCoinGroup":null,
					"SettingMark":null,
					"VersionNumber":null}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{"id":"1"}},
					{"type":"DOTweenAnimation","fields":{
						"id":"2",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UISettingView"},"method":"PostClose"}]}}}]},
				{"name":"Music0","components":["RectTransform","Image","Button"]},
				{"name":"Music1","components":["RectTransform","Image","Button"]},
				{"name":"Sound0","components":["RectTransform","Image","Button"]},
				{"name":"Sound1","components":["RectTransform","Image","Button"]},
				{"name":"RetryGroup","components":["RectTransform"],"children":[
					{"name":"Button","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UISettingView"},"method":"OnStartLevel"}]}}}]}]},
				{"name":"QuitGroup","components":["RectTransform"],"children":[
					{"name":"Button","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UISettingView"},"method":"QuitGame"}]}}}]}]},
				{"name":"Close","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UISettingView"},"method":"Close"}]}}}]}]},
			{"name":"PlusStepView","active":false,"components":["RectTransform",
				{"type":"UIPlusStepView","fields":{
					"descGroups":[{"child":"Desc/Normal"},{"child":"Desc/Sunflower"}],
					"normalPrice":{"child":"normalGroup/normalPrice"},
					"originalPrice":{"child":"discountGroup/originalPrice"},
					"discountPrice":{"child":"discountGroup/discountPrice"}}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{
						"id":"1",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPlusStepView"},"method":"PostShow"}]}}},
					{"type":"DOTweenAnimation","fields":{
						"id":"2",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPlusStepView"},"method":"ShowEnd"}]}}}]},
				{"name":"normalGroup","components":["RectTransform"],"children":[
					{"name":"normalPrice","components":["RectTransform","Text"]}]},
				{"name":"discountGroup","components":["RectTransform"],"children":[
					{"name":"originalPrice","components":["RectTransform","Text"]},
					{"name":"discountPrice","components":["RectTransform","Text"]}]},
				{"name":"Desc","components":["RectTransform"],"children":[
					{"name":"Normal","components":["RectTransform",{"type":"Text","fields":{"m_Text":"+5 moves"}}]},
					{"name":"Sunflower","components":["RectTransform",{"type":"Text","fields":{"m_Text":"+5 moves"}}]}]},
				{"name":"AddStep","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPlusStepView"},"method":"AddStep"}]}}}]},
				{"name":"Close","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPlusStepView"},"method":"Close"}]}}}]}]},
			{"name":"battleItemView","active":false,"components":["RectTransform",
				{"type":"UIBattleItemView","fields":{"price":{"child":"enterAnimation/price"},"currentDiamondText":{"child":"enterAnimation/currentDiamond"}}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{"id":"1"}},
					{"type":"DOTweenAnimation","fields":{
						"id":"2",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIBattleItemView"},"method":"PostClose"}]}}}],"children":[
					{"name":"price","components":["RectTransform","Text"]},
					{"name":"currentDiamond","components":["RectTransform","Text"]},
					{"name":"Buy","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIBattleItemView"},"method":"ClickBuyButton"}]}}}]},
					{"name":"Close","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIBattleItemView"},"method":"PressCloseButton"}]}}}]}]}]},
			{"name":"FailView","active":false,"components":["RectTransform",
				{"type":"UIFailView","fields":{
					"packPrefab":{"prefab":"UI/Menu/Cells/PackCell"},
					"LoseComment":{"child":"normalGroup/LoseComment"},
					"LoseCommentAd":{"child":"adGroup/LoseCommentAd"}}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{
						"id":"1",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIFailView"},"method":"MoveInComplete"}]}}},
					{"type":"DOTweenAnimation","fields":{
						"id":"2",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIFailView"},"method":"PostClose"}]}}}]},
				{"name":"normalGroup","components":["RectTransform"],"children":[
					{"name":"LoseComment","components":["RectTransform","Text"]},
					{"name":"Retry","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIFailView"},"method":"OnStartLevel"}]}}}]}]},
				{"name":"adGroup","components":["RectTransform"],"children":[
					{"name":"LoseCommentAd","components":["RectTransform","Text"]},
					{"name":"WatchAdButton","components":["RectTransform","Image",
						{"type":"Button","fields":{
							"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../..","component":"UIFailView"},"method":"WatchAd"}]}}}]}]},
				{"name":"freeCoinGroup","components":["RectTransform"]},
				{"name":"bottomGroup","components":["RectTransform"],"active":false},
				{"name":"Close","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIFailView"},"method":"Close"}]}}}]}]},
			{"name":"PuzzleGameEndUI","active":false,"components":["RectTransform",
				{"type":"UIPuzzleGameEnd","fields":{"packPrefab":{"prefab":"UI/Menu/Cells/PackCell"}}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{
						"id":"1",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzleGameEnd"},"method":"PostShow"}]}}},
					{"type":"DOTweenAnimation","fields":{
						"id":"2",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzleGameEnd"},"method":"PostClose"}]}}}]},
				{"name":"Next","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzleGameEnd"},"method":"OnPressNext"}]}}},"DOTweenAnimation"]},
				{"name":"Quit","components":["RectTransform","Image",
					{"type":"Button","fields":{
						"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPuzzleGameEnd"},"method":"QuitLevel"}]}}}]}]},
			{"name":"battleItemView","active":false,"components":["RectTransform","UIBattleItemView"],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{"id":"1"}},
					{"type":"DOTweenAnimation","fields":{
						"id":"2",
						"onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIBattleItemView"},"method":"PostClose"}]}}}]}]},
			{"name":"LottoryView","components":["RectTransform","UILottory"],"active":false},
			{"name":"LoadLevelView","components":["RectTransform","UILoadLevelView"],"active":false},
			{"name":"SunflowerWinView","components":["RectTransform","UISunflowerWinView"],"active":false},
			{"name":"SunflowerFailView","components":["RectTransform","UISunflowerFailView"],"active":false},
			{"name":"ChickWinView","active":false,"components":["RectTransform",
				{"type":"UIChickWinView","fields":{
					"buttons":[{"child":"Next"}],
					"packageAnims":[{"child":"Packages/Package0"},{"child":"Packages/Package1"},{"child":"Packages/Package2"}],"rewardAnims":[{"child":"RewardAnims/Reward0"},{"child":"RewardAnims/Reward1"},{"child":"RewardAnims/Reward2"}],
					"chickRewards":[{"child":"rewardGroup/Reward0"},{"child":"rewardGroup/Reward1"},{"child":"rewardGroup/Reward2"}],
					"rewardImages":[{"child":"Rewards/Image0"},{"child":"Rewards/Image1"},{"child":"Rewards/Image2"},{"child":"Rewards/Image3"},{"child":"Rewards/Image4"},{"child":"Rewards/Image5"},{"child":"Rewards/Image6"},{"child":"Rewards/Image7"},{"child":"Rewards/Image8"}],"rewardCount":[{"child":"Rewards/Count0"},{"child":"Rewards/Count1"},{"child":"Rewards/Count2"},{"child":"Rewards/Count3"},{"child":"Rewards/Count4"},{"child":"Rewards/Count5"},{"child":"Rewards/Count6"},{"child":"Rewards/Count7"},{"child":"Rewards/Count8"}],"rewardSprites":[{},{},{},{}]}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{"id":"1","onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickWinView"},"method":"PostShow"}]}}},
					{"type":"DOTweenAnimation","fields":{"id":"2","onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickWinView"},"method":"PostClose"}]}}}]},
				{"name":"Packages","components":["RectTransform"],"children":[{"name":"Package0","components":["RectTransform","Animator"]},{"name":"Package1","components":["RectTransform","Animator"]},{"name":"Package2","components":["RectTransform","Animator"]}]},
				{"name":"RewardAnims","components":["RectTransform"],"children":[{"name":"Reward0","components":["RectTransform","Animator"]},{"name":"Reward1","components":["RectTransform","Animator"]},{"name":"Reward2","components":["RectTransform","Animator"]}]},
				{"name":"rewardGroup","components":["RectTransform"],"children":[{"name":"Reward0","components":["RectTransform",{"type":"UIChickReward","fields":{"count":{"child":"Count"}}}],"children":[{"name":"Count","components":["RectTransform","Text"]}]},{"name":"Reward1","components":["RectTransform",{"type":"UIChickReward","fields":{"count":{"child":"Count"}}}],"children":[{"name":"Count","components":["RectTransform","Text"]}]},{"name":"Reward2","components":["RectTransform",{"type":"UIChickReward","fields":{"count":{"child":"Count"}}}],"children":[{"name":"Count","components":["RectTransform","Text"]}]}]},
				{"name":"Rewards","components":["RectTransform"],"children":[{"name":"Image0","components":["RectTransform","Image"]},{"name":"Image1","components":["RectTransform","Image"]},{"name":"Image2","components":["RectTransform","Image"]},{"name":"Image3","components":["RectTransform","Image"]},{"name":"Image4","components":["RectTransform","Image"]},{"name":"Image5","components":["RectTransform","Image"]},{"name":"Image6","components":["RectTransform","Image"]},{"name":"Image7","components":["RectTransform","Image"]},{"name":"Image8","components":["RectTransform","Image"]},{"name":"Count0","components":["RectTransform","Text"]},{"name":"Count1","components":["RectTransform","Text"]},{"name":"Count2","components":["RectTransform","Text"]},{"name":"Count3","components":["RectTransform","Text"]},{"name":"Count4","components":["RectTransform","Text"]},{"name":"Count5","components":["RectTransform","Text"]},{"name":"Count6","components":["RectTransform","Text"]},{"name":"Count7","components":["RectTransform","Text"]},{"name":"Count8","components":["RectTransform","Text"]}]},
				{"name":"Next","components":["RectTransform","Image",
					{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickWinView"},"method":"OnPressNext"}]}}}]}]},
			{"name":"ChickFailView","active":false,"components":["RectTransform",
				{"type":"UIChickFailView","fields":{
					"packPrefab":{"prefab":"UI/Menu/Cells/PackCell"},"badgePrefab":{"prefab":"UI/Menu/Cells/ChickBadge"},"info":{"child":"info"}}}],"children":[
				{"name":"Mask","components":["RectTransform","Image"]},
				{"name":"enterAnimation","components":["RectTransform",
					{"type":"DOTweenAnimation","fields":{"id":"1","onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickFailView"},"method":"PostShow"}]}}},
					{"type":"DOTweenAnimation","fields":{"id":"2","onComplete":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickFailView"},"method":"PostClose"}]}}}]},
				{"name":"info","components":["RectTransform","Text"]},
				{"name":"Retry","components":["RectTransform","Image",
					{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickFailView"},"method":"Retry"}]}}}]},
				{"name":"Close","components":["RectTransform","Image",
					{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIChickFailView"},"method":"Close"}]}}}]}]}]
			""") + "]"),
		("GameMenuKitchen", "[" + MainCamera + "," + Root("GameKitchenMain", """
			{"RecipeListUI":{"child":"RecipeListUI"},"KitchenView":{"child":"KitchenView"},"recipeHelp":{"child":"recipeHelp"}}
			""", """
			[{"name":"KitchenView","active":false,"components":["RectTransform",{"type":"UIKitchenView","fields":{"StoreItemPrefeb":{"prefab":"UI/Menu/Cells/Item"}}}],"children":[
				{"name":"Kitchen","components":["RectTransform",{"type":"UIKitchen","fields":{"RoomPrefeb":{"prefab":"UI/Menu/Cells/KitchenRoom"}}}],"children":[{"name":"RoomGrid","components":["RectTransform","GridLayoutGroup"]}]},
				{"name":"KitchenRoom","components":["RectTransform",{"type":"UIKitchenRoom","fields":{"Kitchen":null}}],"children":[{"name":"locking","components":["RectTransform"],"children":[{"name":"Text","components":["RectTransform","Text"]}]},{"name":"leftTime","components":["RectTransform","Text"]}]},
				{"name":"AddMagicLimiteText","components":["RectTransform","Text"]},
				{"name":"magicText","components":["RectTransform","Text"]},
				{"name":"storeText","components":["RectTransform","Text"]}]},
			{"name":"RecipeListUI","active":false,"components":["RectTransform",{"type":"UIRecipeList","fields":{"UIItem":{"prefab":"UI/Menu/Cells/RecipeItem"},"Kitchen":{"child":"../KitchenView/Kitchen"},"menuBtn":{"child":"menuBtn"},"materialBtn":{"child":"materialBtn"}}}],"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]},{"name":"magicText","components":["RectTransform","Text"]},{"name":"loveText","components":["RectTransform","Text"]},
				{"name":"menuBtn","components":["RectTransform","Image","UIButtonImagesSwap",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIRecipeList"},"method":"ShowRecipeList"}]}}}]},
				{"name":"materialBtn","components":["RectTransform","Image","UIButtonImagesSwap",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIRecipeList"},"method":"ShowGemList"}]}}}]},
				{"name":"AddMagicButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIRecipeList"},"method":"AddMagic"}]}}}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIRecipeList"},"method":"Close"}]}}}]}]},
			{"name":"recipeHelp","active":false,"components":["RectTransform","Image"],"children":[{"name":"Text","components":["RectTransform","Text"]}]},
			{"name":"KitchenViewButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameKitchenMain"},"method":"GoToKitchenView"}]}}}]},
			{"name":"QuestButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameKitchenMain"},"method":"GoToQuest"}]}}}]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameKitchenMain"},"method":"GoToMainMenu"}]}}}]}]
			""") + "]"),
		("GameMenuItemViewer", "[" + MainCamera + "," + Root("GameItemMain", """
			{"detailView":{"child":"DetailView"}}
			""", """
			[{"name":"ItemView","components":["RectTransform",{"type":"UIItemView","fields":{"ItemGrid":{"child":"Grid"},"ItemPrefeb":{"prefab":"UI/Menu/Cells/Item"}}}],
				"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]}]},
			{"name":"DetailView","active":false,"components":["RectTransform",{"type":"UIItemDetailView","fields":{"itemName":{"child":"Name"},"itemDetail":{"child":"Detail"},"confirmBtn":{"child":"ConfirmButton"}}}],"children":[
				{"name":"Name","components":["RectTransform","Text"]},{"name":"Detail","components":["RectTransform","Text"]},
				{"name":"ConfirmButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIItemDetailView"},"method":"OnConfirm"}]}}}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIItemDetailView"},"method":"Hide"}]}}}]}]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameItemMain"},"method":"GoToMainMenu"}]}}}]}]
			""") + "]"),
		// The quest detail comes before the board: its Start asks for the board's instance, which builds the quests
		// before the board lists them.
		("GameMenuQuest", "[" + MainCamera + "," + """
			{"name":"QuestBoard","components":["RectTransform"],"children":[
			{"name":"QuestDetail","components":["RectTransform",{"type":"UIQuestDetail","fields":{"ItemPrefeb":{"prefab":"UI/Menu/Cells/Item"}}}],"children":[
				{"name":"Items","components":["RectTransform","GridLayoutGroup"]},{"name":"Coins","components":["RectTransform","Text"]},
				{"name":"Submit","components":["RectTransform","Image","Button"]},{"name":"GiveUp","components":["RectTransform","Image","Button"]}]},
			""" + Root("GameQuestMain", """
			{"QuestPrefeb":{"prefab":"UI/Menu/Cells/Quest"},"QuestDetail":{"child":"../QuestDetail"}}
			""", """
			[{"name":"QuestGrid","components":["RectTransform","GridLayoutGroup"]}]
			""") + "," + """
			{"name":"KitchenButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../GameQuestMain","component":"GameQuestMain"},"method":"GotoKitchen"}]}}}]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"../GameQuestMain","component":"GameQuestMain"},"method":"GotoMainMenu"}]}}}]}]}
			""" + "]"),
		("GameMenuPet", "[" + MainCamera + "," + Root("GamePetMain", """
			{"pets":[{"child":"Pets/Pet0"},{"child":"Pets/Pet1"},{"child":"Pets/Pet2"},{"child":"Pets/Pet3"},{"child":"Pets/Pet4"},{"child":"Pets/Pet5"},{"child":"Pets/Pet6"},{"child":"Pets/Pet7"},{"child":"Pets/Pet8"}]}
			""", """
			[{"name":"Pets","components":["RectTransform","GridLayoutGroup"],"children":[
				{"name":"Pet0","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet1","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet2","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet3","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet4","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet5","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet6","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet7","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
				{"name":"Pet8","components":["RectTransform","Image","Button","UICharacter"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]}]},
			{"name":"petSkill","components":["RectTransform","Image","Button","UISkill"],"children":[{"name":"Img","components":["RectTransform","Image"]},{"name":"TopInfo","components":["RectTransform","Text"]},{"name":"BottomInfo","components":["RectTransform","Text"]}]},
			{"name":"petDetail","components":["RectTransform","Text"]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GamePetMain"},"method":"GotoMainMenu"}]}}}]}]
			""") + "]"),
		("GameMenuChallenge", "[" + MainCamera + "," + Root("GameChallengeMain", """
			{}
			""", """
			[{"name":"typeName","components":["RectTransform","Text"]},
			{"name":"bossName","components":["RectTransform","Text"]},
			{"name":"bossInfo","components":["RectTransform","Text"]},
			{"name":"stepsLimit","components":["RectTransform","Text"]},
			{"name":"typeEffect","components":["RectTransform","Text"]},
			{"name":"leftChagllengeTime","components":["RectTransform","Text"]},
			{"name":"questsGrid","components":["RectTransform","GridLayoutGroup"]},
			{"name":"StartButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameChallengeMain"},"method":"StartChallengeGame"}]}}}]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameChallengeMain"},"method":"GoToMainMenu"}]}}}]}]
			""") + "]"),
		("GameMenuChapter", "[" + MainCamera + "," + Root("GameChapterMain", """
			{"popupPanel":{"child":"popupPanel"},"chapterItemPrefab":{"prefab":"UI/Menu/Cells/ChapterItem"}}
			""", """
			[{"name":"mainStarNum","components":["RectTransform","Text"]},
			{"name":"chapterItemGrid","components":["RectTransform","GridLayoutGroup"]},
			{"name":"StarsRewardButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameChapterMain"},"method":"ShowAllStarsRewardView"}]}}}]},
			{"name":"popupPanel","active":false,"components":["RectTransform",{"type":"UIPopupPanelEx","fields":{"popupText":{"child":"Text"},"topText":{"child":"topText"},"bottomText":{"child":"bottomText"},"confirmBtn":{"child":"confirmBtn"}}}],"children":[
				{"name":"Text","components":["RectTransform","Text"]},{"name":"topText","components":["RectTransform","Text"]},{"name":"bottomText","components":["RectTransform","Text"]},
				{"name":"confirmBtn","components":["RectTransform","Image","Button"],"children":[{"name":"Text","components":["RectTransform","Text"]}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UIPopupPanelEx"},"method":"HideSelf"}]}}}]}]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameChapterMain"},"method":"GotoMainMenu"}]}}}]}]
			""") + "]"),
		("GameMenuFriend", "[" + MainCamera + "," + Root("GameFriendMain", """
			{}
			""", """
			[{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameFriendMain"},"method":"GotoMainMenu"}]}}}]}]
			""") + "]"),
		("GameMenuMail", "[" + MainCamera + "," + Root("GameMailMain", "{}", """
			[{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameMailMain"},"method":"GotoMainMenu"}]}}}]}]
			""") + "]"),
		("GameMenuShop", "[" + MainCamera + "," + Root("GameShopMain", """
			{"giftsGrid":{"child":"GiftsView/Grid"},"itemsGrid":{"child":"ItemsView/Grid"},"payGrid":{"child":"PayView/Grid"},
			"giftPrefab":{"prefab":"UI/Menu/Cells/ShopItem"},"itemPrefab":{"prefab":"UI/Menu/Cells/ShopItem"},"payPrefab":{"prefab":"UI/Menu/Cells/ShopItem"},
			"giftsView":{"child":"GiftsView"},"itemsView":{"child":"ItemsView"},"payView":{"child":"PayView"},"collectView":{"child":"CollectView"}}
			""", """
			[{"name":"GiftsView","components":["RectTransform"],"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]}]},
			{"name":"ItemsView","components":["RectTransform"],"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]}]},
			{"name":"PayView","components":["RectTransform"],"children":[{"name":"Grid","components":["RectTransform","GridLayoutGroup"]}]},
			{"name":"CollectView","active":false,"components":["RectTransform",{"type":"UICollectView","fields":{"costIcon":{"child":"costIcon"},"countText":{"child":"count"},"costText":{"child":"cost"},"confirmBtn":{"child":"ConfirmButton"}}}],"children":[
				{"name":"costIcon","components":["RectTransform","Image"]},{"name":"count","components":["RectTransform","Text"]},{"name":"cost","components":["RectTransform","Text"]},
				{"name":"AddButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UICollectView"},"method":"OnAdd"}]}}}]},
				{"name":"ReduceButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UICollectView"},"method":"OnReduce"}]}}}]},
				{"name":"ConfirmButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UICollectView"},"method":"OnConfirm"}]}}}]},
				{"name":"CloseButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"UICollectView"},"method":"Hide"}]}}}]}]},
			{"name":"GiftTab","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameShopMain"},"method":"OnShowGiftView"}]}}}]},
			{"name":"ItemTab","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameShopMain"},"method":"OnShowItemView"}]}}}]},
			{"name":"PayTab","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameShopMain"},"method":"OnShowPayView"}]}}}]},
			{"name":"BackButton","components":["RectTransform","Image",{"type":"Button","fields":{"m_OnClick":{"m_PersistentCalls":[{"target":{"child":"..","component":"GameShopMain"},"method":"GotoMainMenu"}]}}}]}]
			""") + "]"),
	};

	/// <summary>
	/// Started once when the class is initialized and never reset, so its elapsed seconds are the
	/// single real-time axis on which nextFrame is measured. Frame reads it twice: once to decide
	/// how long to sleep, and again after sleeping to set the next deadline.
	/// </summary>
	static readonly Stopwatch clock = Stopwatch.StartNew();
	/// <summary>
	/// A deadline in seconds on clock, before which Frame will not run the next frame. It starts at
	/// zero, which is already past, so the first frame runs without sleeping. After that it only
	/// moves forward: by one FrameSeconds per frame, or by a jump when the loop has fallen more
	/// than a second behind.
	/// </summary>
	static double nextFrame;

	/// <summary>Registers every scene of the game with the engine, as the player's build settings list them.</summary>
	public static void RegisterScenes()
	{
		// Each entry is deconstructed, and each lambda captures that iteration's own roots string,
		// so every registered name builds its own description rather than the last one. Nothing is
		// built here: Prefabs.BuildScene runs only when the engine invokes the lambda for that
		// name. The order of the table does not matter for registration; only Main's use of
		// Scenes[0] makes the first entry special.
		foreach ((string scene, string roots) in Scenes)
			PlayerLoop.RegisterScene(scene, () => Prefabs.BuildScene(roots));
	}

	/// <summary>
	/// Returns only after the loop ends. That happens through the quit command, a quit requested by
	/// the game, or the input stream closing, all of which end in PlayerLoop.quitRequested.
	/// </summary>
	static int Main(string[] args)
	{
		// Registration comes first because LoadSceneNow looks the scene up by name, and every name
		// the game may load later is then known before the first scene is built.
		RegisterScenes();
		// Scenes[0] is GameLoading, so the game always starts from its GameInitLoading root,
		// whatever order the later entries are in.
		PlayerLoop.LoadSceneNow(Scenes[0].scene);

		// An unbounded, thread-safe queue between the reader thread, its only producer, and the
		// main loop, its only consumer. Lines come out in the order they were read. All engine
		// work stays on the main thread because the reader only ever adds strings.
		BlockingCollection<string> input = new BlockingCollection<string>();
		// Console.ReadLine blocks until a full line arrives, so reading on this separate thread
		// lets the main thread keep running frames while the console is idle. Reading on the main
		// thread would freeze the game between commands.
		Thread reader = new Thread(() =>
		{
			string line;
			// ReadLine returns null only at the end of input, such as a closed stream or the end
			// of a redirected file, and that ends this loop. An empty line is a non-null empty
			// string and is queued like any other; Run ignores it later.
			while ((line = Console.ReadLine()) != null)
				input.Add(line);
			// Marks the queue as finished so the main loop can tell the end of input from a pause
			// in typing. Lines already queued are still taken first, because IsCompleted becomes
			// true only once adding is complete and the queue is also empty.
			input.CompleteAdding();
		});
		// A background thread does not keep the process alive, so returning from Main ends the
		// program even while this thread is still blocked in ReadLine.
		reader.IsBackground = true;
		reader.Start();

		// Each pass does exactly one thing: run one queued command, quit, or run one frame.
		// Commands therefore take priority over idle frames. A burst of piped lines runs back to
		// back, with only the frames that tap, type, open and wait run themselves. The flag is
		// checked only between passes, so a quit requested inside a command or a frame ends the
		// loop at the next check.
		while (!PlayerLoop.quitRequested)
		{
			// TryTake without a timeout never blocks, so when no line is waiting the loop falls
			// through to a frame instead of stalling. The command is trimmed before Run sees it,
			// so leading and trailing blanks never reach the verb match.
			if (input.TryTake(out string command))
				Run(command.Trim());
			else if (input.IsCompleted)
				Application.Quit();
			else
				Frame();
		}
		// The process exit code, which is zero on every path that reaches here.
		return 0;
	}

	/// <summary>One frame, paced so that the game's clock keeps up with the real one.</summary>
	static void Frame()
	{
		// Seconds left until this frame's deadline. The value is negative when the loop is behind,
		// which happens after a slow frame or a long command. With FrameSeconds at 0.02 for the
		// example, a nextFrame of 3.000 and a clock reading of 2.988 give a wait of 0.012, so the
		// thread sleeps 12 ms before running the frame.
		double wait = nextFrame - clock.Elapsed.TotalSeconds;
		// Only a positive wait sleeps. When the loop is behind, the frame runs at once, so a late
		// loop catches up by running frames back to back instead of sleeping.
		if (wait > 0)
			Thread.Sleep(TimeSpan.FromSeconds(wait));
		// The deadline advances from the previous deadline, not from now, so small lateness is
		// made up over the following frames and the average rate stays at one frame per
		// FrameSeconds. Math.Max with now minus one second caps the debt: after a long stall the
		// deadline jumps forward, so at most about one second's worth of frames runs unslept. With
		// FrameSeconds 0.02: a nextFrame of 10.00 and a clock of 15.00 give max(10.00, 14.00) +
		// 0.02 = 14.02, so about fifty frames run back to back before pacing resumes. On the first
		// call, max(0, about -1) + 0.02 = 0.02.
		nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - 1) + PlayerLoop.FrameSeconds;
		// The next deadline is set before the frame runs, so time spent inside RunFrame counts
		// against the next frame's wait instead of being added on top of it.
		PlayerLoop.RunFrame();
	}

	static void Run(string command)
	{
		// Splitting into at most two pieces at the first space keeps the whole rest of the line as
		// one argument, so the text of type and the link of open can contain further spaces. Main
		// has already trimmed the line, so parts[0] is empty only for a blank line.
		string[] parts = command.Split(new[] { ' ' }, 2);
		// The argument is trimmed again because several spaces may follow the verb: "tap
		// Menu/Play" still yields "Menu/Play". A verb on its own gets an empty argument.
		string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		// Verbs match exactly and case-sensitively, so "Tap" falls through to the usage message.
		// Only tap, type and open run one frame afterwards; wait runs its own count of frames;
		// screen, quit, unknown verbs and blank lines run none.
		switch (parts[0])
		{
			// A blank line does nothing and runs no frame, so the main loop's next pass decides
			// whether a frame follows.
			case "":
				break;
			case "wait":
				// The requested seconds become a whole number of frames, rounded up so that any
				// positive wait runs at least one. With FrameSeconds 0.02, "wait 0.05" gives 2.5,
				// so the ceiling is 3 frames. The invariant culture makes the decimal separator a
				// dot whatever the machine's locale. Zero or a negative number gives no frames at
				// all.
				int frames = (int)Math.Ceiling(float.Parse(argument, CultureInfo.InvariantCulture) / PlayerLoop.FrameSeconds);
				// Each step goes through Frame, so a wait takes about as long in real time as it
				// says. The quit flag is checked between frames, so a quit raised by the game
				// during a wait skips the remaining frames.
				for (int i = 0; i < frames && !PlayerLoop.quitRequested; i++)
					Frame();
				break;
			case "tap":
				// Find returns null when any step of the path has no active match, and the &&
				// check below keeps a null target from ever reaching ExecuteEvents.Tap.
				GameObject target = Find(argument);
				// The message depends on Tap's result, so the output tells whether the tap was
				// taken, not only whether the object exists. An object that is found but for which
				// Tap returns false still prints the "nothing to tap" line.
				Console.WriteLine(target != null && ExecuteEvents.Tap(target) ? "tapped " + argument : "nothing to tap at " + argument);
				// One frame after the tap lets the game's handlers react before the next command
				// runs, so a following screen shows the state after that frame.
				Frame();
				break;
			// screen reads the hierarchy as it stands and runs no frame, so two screens in a row
			// list the same objects.
			case "screen":
				Screen();
				break;
			case "type":
				// The message Type returns is printed as is. The frame after it lets the listeners
				// of the edit or choice do their follow-up work before the next command.
				Console.WriteLine(Type(argument));
				Frame();
				break;
			// The link arrives whole as the argument, query string included, because only the
			// first space of the line is split on. For a gift link, the type and code parameters
			// reach the game unaltered.
			case "open":
				// The platform hands a link that opened the app to the game's BIUtility object.
				PelviRio.Singleton<BIUtility>.Instance.SendMessage("OpenByUrl", argument);
				// The reply prints whether or not the game acted on the link, since SendMessage
				// returns nothing.
				Console.WriteLine("opened " + argument);
				// The frame after the message lets the game begin reacting to the link before the
				// next command is read.
				Frame();
				break;
			case "quit":
				// Main does not return here. The loop ends once PlayerLoop.quitRequested is seen
				// at its next pass, and the end of input in Main calls this same method.
				Application.Quit();
				break;
			default:
				// Any other verb, including a misspelt or wrongly cased one, only prints the list
				// of verbs and runs no frame.
				Console.WriteLine("commands: tap <path>, wait <seconds>, screen, type <path> <text>, open <link>, quit");
				break;
		}
	}

	/// <summary>Typing into a field changes its text and ends its editing, as leaving the field does; a dropdown's
	/// option is chosen by its index.</summary>
	static string Type(string argument)
	{
		// The first space separates the path from the text, so a path cannot contain a space but
		// the text can: "type Form/Name Ann Lee" gives the path "Form/Name" and the text "Ann
		// Lee". Run has already trimmed the argument, so trailing spaces never reach the text.
		string[] parts = argument.Split(new[] { ' ' }, 2);
		GameObject target = Find(parts[0]);
		// With nothing after the path the text is empty. That clears a field, and for a dropdown
		// it fails the number check below.
		string text = parts.Length > 1 ? parts[1] : string.Empty;
		// Both lookups are guarded because Find returns null for an unknown path. When one object
		// carries both a field and a dropdown, the field wins because it is tested first.
		InputField field = target != null ? target.GetComponent<InputField>() : null;
		Dropdown dropdown = target != null ? target.GetComponent<Dropdown>() : null;
		// A field that is not interactable is passed over just like a missing one, so a disabled
		// field reports nothing to type into; the call then moves on to the dropdown test.
		if (field != null && field.interactable)
		{
			field.text = text;
			// The end-edit event receives field.text read back after the assignment, not the typed
			// string, so listeners get exactly what the field now holds. Invoking the event
			// directly plays the part of the player leaving the field.
			field.onEndEdit.Invoke(field.text);
			// The reply names the path as given, not the field's new text.
			return "typed into " + parts[0];
		}
		// A dropdown needs an interactable component and a text that parses as an integer inside
		// the option list. With the options "Easy", "Normal" and "Hard", "2" passes and chooses
		// "Hard". "3", "-1" and "two" all fail and fall through to the failure message, leaving
		// the current choice unchanged.
		if (dropdown != null && dropdown.interactable && int.TryParse(text, out int index) && index >= 0 && index < dropdown.options.Count)
		{
			dropdown.value = index;
			// The reply quotes the chosen option's own text, confirming which label the index
			// selected. screen prints the same indexes beside the labels.
			return "chose " + dropdown.options[index].text + " at " + parts[0];
		}
		// Reached for an unknown path, an object with neither component, a field or dropdown that
		// is not interactable, or a dropdown text that fails the index checks.
		return "nothing to type into at " + parts[0];
	}

	/// <summary>The active object at a hierarchy path; "Name[2]" picks the third active sibling of that name.</summary>
	static GameObject Find(string path)
	{
		// The search starts from the root objects only. FindObjectsOfType does not return inactive
		// objects, so an inactive root can never be the first step of a path. The query is lazy:
		// it is evaluated by the first pass of the loop below.
		IEnumerable<Transform> level = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
		// Holds the object matched by the latest part. It is null only before the loop, because
		// any part that matches nothing returns at once.
		Transform found = null;
		// Each slash-separated part descends one level. An object whose name contains a slash
		// cannot be addressed, and "A/B/C" needs A to be a root, B a direct child of A, and C a
		// direct child of B.
		foreach (string part in path.Split('/'))
		{
			string name = part;
			// Without a bracket the part is a plain name and the index stays 0, so "Close" means
			// the first active object of that name at this level.
			int index = 0;
			int open = part.IndexOf('[');
			// The bracket must follow at least one character and must end the part: "Star[1]" is
			// split into a name and an index, while "[1]" and "Star[1]x" stay literal names.
			if (open > 0 && part.EndsWith("]"))
			{
				name = part.Substring(0, open);
				// The digits are what lies between the brackets: for "Star[1]" the length is 7 and
				// the bracket sits at 4, so Substring(5, 7 - 4 - 2) is Substring(5, 1), which
				// gives "1".
				index = int.Parse(part.Substring(open + 1, part.Length - open - 2), CultureInfo.InvariantCulture);
			}
			// Only active namesakes are counted, the same rule PathOf numbers by, so a printed
			// "Count[2]" leads back to the same object and inactive siblings never shift the
			// count. ElementAtOrDefault yields null instead of throwing when the index is past the
			// last match. Names match exactly and case-sensitively.
			found = level.Where(t => t.name == name && t.gameObject.activeInHierarchy).ElementAtOrDefault(index);
			// A single unmatched part ends the whole search, so a partial match is never returned.
			if (found == null)
				return null;
			// Enumerating a Transform yields its direct children, so the next part is looked for
			// only one level below the current match, never deeper.
			level = found.Cast<Transform>();
		}
		// found cannot be null here: splitting always yields at least one part, and every part
		// either matched or has already returned null.
		return found.gameObject;
	}

	/// <summary>Prints every active text, field, dropdown and button, by hierarchy path.</summary>
	static void Screen()
	{
		// The header names the active scene, so listings taken before and after a tap that changed
		// scenes can be told apart.
		Console.WriteLine("--- " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ---");
		// Starts from the same active roots as Find, and GetComponentsInChildren without an
		// argument skips inactive objects, so only active objects are listed. Every component is
		// tested on its own, so one object can print several lines, for example a text line and a
		// button line when it carries both.
		foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
			foreach (Component c in root.GetComponentsInChildren<Component>())
			{
				// The order of the tests matters. Button, InputField and Dropdown all handle
				// pointer events themselves, so with the last test first they would print only as
				// [tap]. Anything else that takes pointer down or click, such as a Toggle or a
				// board node, falls through to that last line. Empty texts are skipped. Dropdown
				// options print as index and label, with a star on the current one: options "A",
				// "B" and "C" with value 1 print "0 A, *1 B, 2 C", the indexes that type expects.
				if (c is Text text && !string.IsNullOrEmpty(text.text))
					Console.WriteLine(PathOf(c.transform) + ": \"" + text.text + "\"");
				else if (c is Button)
					Console.WriteLine("[button] " + PathOf(c.transform));
				else if (c is InputField field)
					Console.WriteLine("[field] " + PathOf(c.transform) + ": \"" + field.text + "\"");
				else if (c is Dropdown dropdown)
					Console.WriteLine("[dropdown] " + PathOf(c.transform) + ": " + string.Join(", ", dropdown.options.Select((o, i) => (i == dropdown.value ? "*" : string.Empty) + i + " " + o.text)));
				else if (c is IPointerDownHandler || c is IPointerClickHandler)
					Console.WriteLine("[tap] " + PathOf(c.transform));
			}
	}

	/// <summary>
	/// Builds the path that Find reads by walking up through the parents, so a printed path always
	/// runs from a root down to the object.
	/// </summary>
	static string PathOf(Transform t)
	{
		// The recursion stops at a root, which prints its bare name.
		if (t.parent == null)
			return t.name;
		// Counts only active siblings that share the name, in child order, matching Find's count.
		// The object itself is among them whenever it is active, as every object reaching here
		// from screen is.
		List<Transform> namesakes = t.parent.Cast<Transform>().Where(c => c.name == t.name && c.gameObject.activeInHierarchy).ToList();
		// The index is added only when the name is shared. Three active cells named "Cell" under
		// "Grid" print as "Grid/Cell[0]", "Grid/Cell[1]" and "Grid/Cell[2]". A lone "Close" prints
		// without brackets, and Find then takes index 0 for it.
		return PathOf(t.parent) + "/" + t.name + (namesakes.Count > 1 ? "[" + namesakes.IndexOf(t) + "]" : string.Empty);
	}
}
