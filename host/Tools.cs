// The tool scenes: the level tool (with the skill tool, a screen of its scene), the chapter layout
// tool and the text tool, and the rows of their lists.
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterTools()
	{
		// The skill tool hides itself on waking and is shown from the level tool, so both names
		// start the level tool's scene.
		Runtime.RegisterScene("MapInfoTool", MapTools);
		Runtime.RegisterScene("SkillInfoTool", MapTools);

		// The chapter layout tool edits the lobby's chapter list with the lobby's controller (its
		// cards take their roads, buttons and gates from the lobby's pool).
		Runtime.RegisterScene("NewStageLevelTool", () =>
		{
			ToolFolder();
			Runtime.LoadScene("Common");
			Runtime.LoadScene("NewLobby");
			GameObject go = Child(UiRoot("UI_StageTool"), "NewStageLevelTool");
			NewStageLevelTool tool = go.AddComponent<NewStageLevelTool>();
			foreach (string button in new[] { "Load", "Save", "AddStage", "DeleteStage", "MoveLeft", "MoveRight", "Swap", "ShowRoad",
				"BG", "Bonus", "Deco", "Gate", "Level", "Road", "Sprite", "Ani", "Balloon", "Intro" })
				Button(go, button, tool, "OnButtonClicked" + button);
			Button(go, "AdjustRoad", tool, "OnButtonClockedAdjustRoad");
			// The palette of the pictures the editor gave the tool.
			tool._imageBox = Child(go, "ImageBox");
			Set(tool, "_panelImageBox", List(tool._imageBox, "Images", "Prefabs/Tool/Ingredient", typeof(Ingredient)));
			Button(tool._imageBox, "Close", tool, "OnButtonClickedClose");
			tool._imageBox.SetActive(false);
		});

		// The text tool shows a key's text in the language each toggle loads.
		Runtime.RegisterScene("TextTool", () =>
		{
			ToolFolder();
			GameObject ui = UiRoot("UI_TextTool");
			GameObject go = Child(ui, "TextTool");
			TextTool tool = go.AddComponent<TextTool>();
			string[] languages = { "Korean", "Japanese", "English", "Chinese", "Thai" };
			tool._contents = new UILabel[languages.Length];
			for (int i = 0; i < languages.Length; i++)
			{
				tool._contents[i] = Child(go, languages[i]).AddComponent<UILabel>();
				Toggles(go, 1, tool, "OnChangeLanguage", "_" + languages[i]);
			}
			tool._AlignmentOn = Button(go, "AlignmentOn", tool, "OnButtonCenterAlignment").GetComponent<UIButton>();
			tool._AlignmentOff = Button(go, "AlignmentOff", tool, "OnButtonLeftAlignment").GetComponent<UIButton>();
			Button(go, "Default", tool, "OnPushDefault");
			tool._dragPanel = List(go, "Keys", "Prefabs/Tool/KeyListItem", typeof(KeyListItem));
		});

		// The play test's mission popup, unless the puzzle's table has it, with the template of its
		// goal rows.
		if (!Runtime.HasPrefab("Prefabs/Popup/MissionPopup"))
			Runtime.RegisterPrefab("Prefabs/Popup/MissionPopup", () =>
			{
				GameObject go = new GameObject("MissionPopup");
				go.AddComponent<UIPanel>();
				go.AddComponent<MissionPopup>()._missionItem = (GameObject)Resources.Load("Prefabs/Popup/MissionItem");
				return go;
			});
		Runtime.RegisterPrefab("Prefabs/Tool/GameMapListItem", () =>
		{
			GameObject go = new GameObject("GameMapListItem");
			GameMapListItem item = go.AddComponent<GameMapListItem>();
			Button(go, "Select", item, "OnSelectButtonClicked");
			Button(go, "Remove", item, "OnRemoveButtonClicked");
			Button(go, "Up", item, "OnUpButtonClicked");
			Button(go, "Down", item, "OnDownButtonClicked");
			Set(item, "_inputNickName", Field(go, "NickName", item, "OnSubmitNickName"));
			Set(item, "_inputIndex", Field(go, "Index", item, "OnSubmitIndex"));
			return go;
		});
		Runtime.RegisterPrefab("Prefabs/Tool/BackgroundListItem", () =>
		{
			GameObject go = new GameObject("BackgroundListItem");
			BackgroundListItem item = go.AddComponent<BackgroundListItem>();
			Button(go, "Select", item, "OnButtonClicked");
			return go;
		});
		Runtime.RegisterPrefab("Prefabs/Tool/GameSkillListItem", () =>
		{
			GameObject go = new GameObject("GameSkillListItem");
			GameSkillListItem item = go.AddComponent<GameSkillListItem>();
			Button(go, "Select", item, "OnSelectButtonClicked");
			Button(go, "Remove", item, "OnRemoveButtonClicked");
			Button(go, "Attach", item, "OnAttachButtonClicked");
			Button(go, "UpdateId", item, "OnUpdateIdButtonClicked");
			return go;
		});
		Runtime.RegisterPrefab("Prefabs/Tool/SkillParameterItem", () =>
		{
			GameObject go = new GameObject("SkillParameterItem");
			SkillParameterItem item = go.AddComponent<SkillParameterItem>();
			Button(go, "Select", item, "OnSkillParameterButtonClicked");
			return go;
		});
		Runtime.RegisterPrefab("Prefabs/Tool/Ingredient", () =>
		{
			GameObject go = new GameObject("Ingredient");
			Button(go, "Create", go.AddComponent<Ingredient>(), "OnButtonClickedCreate");
			return go;
		});
		Runtime.RegisterPrefab("Prefabs/Tool/KeyListItem", () =>
		{
			GameObject go = new GameObject("KeyListItem");
			KeyListItem item = go.AddComponent<KeyListItem>();
			item._key = Button(go, "Key", item, "OnButtonPush").AddComponent<UILabel>();
			return go;
		});
	}

	// The level tool over the board: the common parts (game data, dialog), the stage scene's board
	// that its play test runs on, the level tool and the skill tool.
	static void MapTools()
	{
		ToolFolder();
		Runtime.LoadScene("Common");
		// The board's background, as a level names it: the stage scene's interface takes it up.
		GameObject background = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Background/Bg_2"));
		Runtime.LoadScene("Stage");
		background.transform.parent = GameObject.Find("UI_Stage").transform;
		GameObject ui = UiRoot("UI_Tool");

		GameObject go = Child(ui, "MapInfoTool");
		MapInfoTool tool = go.AddComponent<MapInfoTool>();
		tool._playLabel = Button(go, "Play", tool, "OnPlayButtonClicked").AddComponent<UILabel>();
		tool._saveButton = Button(go, "Save", tool, "Write");
		tool._loadButton = Button(go, "Load", tool, "Read");
		tool._importButton = Button(go, "Import", tool, "Import");
		tool._modeButton = Button(go, "Mode", tool, "OnToggleButtonClicked");
		tool._modeLabel = tool._modeButton.AddComponent<UILabel>();
		tool._modeLabel.text = "Normal";
		Button(go, "Add", tool, "AddGameMap");
		Button(go, "Skill", tool, "OnSkillButtonClicked");
		Button(go, "Back", tool, "OnBackButtonClicked");
		Button(go, "Capture", go.AddComponent<ScreenCapture>(), "TakeScreenShot");
		Button(go, "StageTab", tool, "OnSelectStageTapClicked");
		Button(go, "OptionTab", tool, "OnSetOptionTapClicked");
		Button(go, "MissionTab", tool, "OnSetMissionTapClicked");
		Button(go, "ToolTipTab", tool, "OnShowToolTipTapClicked");

		tool._viewSelectStage = Child(go, "SelectStage");
		tool._dragPanelForStage = List(tool._viewSelectStage, "Maps", "Prefabs/Tool/GameMapListItem", typeof(GameMapListItem));

		// The options, with their choice toggles: 2 cupcakes, 3 chameleons, 4 turn jewels, 5 coin
		// jewels, 6 bomb turn jewels.
		tool._viewSetOption = Child(go, "SetOption");
		Toggles(tool._viewSetOption, 2, tool, "OnChangeCupCakeCategory", "Ratio", "Turn");
		Toggles(tool._viewSetOption, 3, tool, "OnChangeChameleonType", "All", "Two");
		Toggles(tool._viewSetOption, 4, tool, "OnChangeTurnJewelType", "Ratio", "Turn");
		Toggles(tool._viewSetOption, 5, tool, "OnChangeCoinJewelType", "Ratio", "Turn");
		Toggles(tool._viewSetOption, 6, null, null, "Ratio", "Turn");
		tool._viewSetGameProperties = Child(go, "GameProperties");
		Button(tool._viewSetGameProperties, "Background", tool, "OnSelectBackgroundButtonClicked");
		tool._viewSelectBackground = Child(go, "SelectBackground");
		tool._dragPanelForBackground = Child(tool._viewSelectBackground, "Backgrounds").AddComponent<UIGrid>();
		tool._backgroundItem = (GameObject)Resources.Load("Prefabs/Tool/BackgroundListItem");
		tool._viewSelectBackground.SetActive(false);

		// The missions: one toggle per mission type (group 1), and the goals of each type.
		tool._viewSetMissions = Child(go, "SetMissions");
		Toggles(tool._viewSetMissions, 1, tool, "OnChangeMissionType", Array.FindAll(Enum.GetNames(typeof(MissionType)), name => name != "None"));
		tool._dragPanelForMission = Child(tool._viewSetMissions, "Goals").AddComponent<UIGrid>();
		GameObject goals = tool._dragPanelForMission.gameObject;
		tool._itemScores = Child(goals, "Scores");
		tool._inputScore = Inputs(tool._itemScores, "Score", 3);
		tool._itemCupcakes = Child(goals, "Cupcakes");
		tool._inputCupcake = Inputs(tool._itemCupcakes, "Cupcake", 3);
		tool._itemEggs = Child(goals, "Eggs");
		tool._inputEgg = Inputs(tool._itemEggs, "Egg", 3);
		tool._itemBlocks = Child(goals, "Blocks");
		tool._inputBlock = Inputs(tool._itemBlocks, "Block", 7);
		tool._itemHyperBlocks = Child(goals, "HyperBlocks");
		tool._inputHyperBlock = Inputs(tool._itemHyperBlocks, "HyperBlock", 9);
		tool._itemThief = Child(goals, "Thieves");
		tool._inputThief = Inputs(tool._itemThief, "Thief", 6);
		tool._itemBoss = Child(goals, "Bosses");
		tool._inputBoss = Inputs(tool._itemBoss, "Boss", 8);
		tool._itemChainman = Child(goals, "Chainman");
		tool._inputChainman = Child(tool._itemChainman, "Chainman").AddComponent<UIInput>();

		tool._viewShowToolTip = Child(go, "ToolTips");
		tool._dragPanelForTooltip = Child(tool._viewShowToolTip, "List").AddComponent<UIGrid>();
		tool._toolTipItem = (GameObject)Resources.Load("Prefabs/Tool/ToolTipListItem");

		GameObject skills = Child(ui, "SkillInfoTool");
		SkillInfoTool skill = skills.AddComponent<SkillInfoTool>();
		skill._goSelectSkill = Child(skills, "SelectSkill");
		skill._dragPanelForSkill = List(skill._goSelectSkill, "Skills", "Prefabs/Tool/GameSkillListItem", typeof(GameSkillListItem));
		skill._goLoad = Button(skills, "Load", skill, "OnLoadButtonClicked");
		skill._goSave = Button(skills, "Save", skill, "OnSaveButtonClicked");
		skill._goSet = Button(skills, "Set", skill, "OnSetButtonClicked");
		Button(skills, "Game", skill, "OnGameButtonClicked");
		skill._goSetSkill = Child(skills, "SetSkill");
		skill._goType = Button(skill._goSetSkill, "Type", skill, "OnTypeButtonClicked");
		skill._goProduct = Button(skill._goSetSkill, "Product", skill, "OnProductButtonClicked");
		skill._goEquipment = Button(skill._goSetSkill, "Equipment", skill, "OnEquipButtonClicked");
		skill._goDestruction = Button(skill._goSetSkill, "Destruction", skill, "OnDestructButtonClicked");
		skill._goBlock = Button(skill._goSetSkill, "Block", skill, "OnBlockButtonClicked");
		skill._goFixture = Button(skill._goSetSkill, "Fixture", skill, "OnFixtureButtonClicked");
		skill._goNeeds = Child(skill._goSetSkill, "Needs");
		skill._goValue = Child(skill._goSetSkill, "Value");
		skill._goTime = Child(skill._goSetSkill, "Time");
		skill._goTextBox = Child(skills, "TextBox");
		skill._dragPanelForParameter = List(skill._goTextBox, "Parameters", "Prefabs/Tool/SkillParameterItem", typeof(SkillParameterItem));
		Button(skill._goTextBox, "Close", skill, "OnCloseButtonClicked");
	}

	// The tools work in the data folder, as in a level designer's project folder: what ships with the
	// game goes there where it is not yet (the text tables, the tool tips, the chapter layout, and the
	// levels with the level tool's version index of each mode, every level counted as changed, when
	// MapData is not there).
	static void ToolFolder()
	{
		Environment.CurrentDirectory = StandIns.Settings.DataFolder = Path.GetFullPath(StandIns.Settings.DataFolder);
		string packs = StandIns.Settings.Get("PACKS", Path.Combine(AppContext.BaseDirectory, "Packs"));
		Copy(Path.Combine(packs, "text.mul/AssetBundles/TextData/LPTextFiles.prefab/_textFiles"), ".");
		Copy(Path.Combine(StandIns.Settings.ResourcesFolder, "StageData"), "Assets/Resources/StageData");
		Copy(Path.Combine(StandIns.Settings.ResourcesFolder, "Tool"), ".");
		// The level tool lists the backgrounds by their prefab files; the host's prefab table builds each.
		Directory.CreateDirectory("Assets/Resources/Prefabs/Background");
		foreach (string background in new[] { "Bg_2", "Bg_3" })
			File.WriteAllText("Assets/Resources/Prefabs/Background/" + background + ".prefab", string.Empty);
		// The texts, as the game loads them after its login.
		LPLocalization.UpdateTextAsset();
		if (Directory.Exists("MapData")) return;
		Copy(Path.Combine(packs, "map.mul/AssetBundles/MapData/LPMapFiles.prefab/_maps"), "MapData");
		foreach (string mode in new[] { "Map", "Bonus", "Event", "Treasure" })
		{
			string prefix = "MapData/mapdata_" + (mode == "Map" ? "" : mode.ToLower() + "_");
			int count = 0;
			while (File.Exists(prefix + (count + 1) + ".txt")) count++;
			if (count == 0) continue;
			byte[] index = new byte[4 + 4 * count];
			BitConverter.GetBytes(count).CopyTo(index, 0);
			File.WriteAllBytes("MapData/" + mode + "Info.bytes", index);
		}
	}

	// Copies the files of a folder that the other does not hold yet.
	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from))
			if (!File.Exists(Path.Combine(to, Path.GetFileName(file)))) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
	}

	// An input field whose submit the editor wired to a method of a script.
	static UIInput Field(GameObject parent, string name, MonoBehaviour target, string method)
	{
		UIInput input = Child(parent, name).AddComponent<UIInput>();
		input.onSubmit.Add(new EventDelegate(target, method));
		return input;
	}

	static UIInput[] Inputs(GameObject parent, string name, int count)
	{
		UIInput[] inputs = new UIInput[count];
		for (int i = 0; i < count; i++)
			inputs[i] = Child(parent, name + i).AddComponent<UIInput>();
		return inputs;
	}

	// Toggles of a group, named "ToggleFor" and the choice, each calling the method on change.
	static void Toggles(GameObject parent, int group, MonoBehaviour target, string method, params string[] choices)
	{
		foreach (string choice in choices)
		{
			GameObject go = Child(parent, "ToggleFor" + choice);
			go.AddComponent<UISprite>();
			go.AddComponent<BoxCollider>();
			UIToggle toggle = go.AddComponent<UIToggle>();
			toggle.group = group;
			if (target != null) toggle.onChange.Add(new EventDelegate(target, method));
		}
	}
}
