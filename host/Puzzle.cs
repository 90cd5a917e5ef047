// The puzzle's part of the tables: the Stage scene's HUD and the popups play opens.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterPuzzle()
	{
		// A minimon of the minimon pack (m_NNN), as the stage shows it beside the board: its
		// animated sprite and the mesh that draws it.
		Func<string, Func<GameObject>> rule = Runtime.prefabRule;
		Runtime.prefabRule = path => !System.Text.RegularExpressions.Regex.IsMatch(path, "^m_[0-9]+$") ? rule(path) : () =>
		{
			GameObject go = new GameObject(path);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<PackedSprite>();
			return go;
		};
		// Popups that need no more than their script and panel.
		foreach (Type type in new[] { typeof(FreeEquipmentPopup) })
		{
			Type popup = type;
			Runtime.RegisterPrefab("Prefabs/Popup/" + popup.Name, () => Popup(popup).gameObject);
		}
		// The item popups shown while an item waits for its target.
		foreach (string name in new[] { "UsingHammerPopup", "UsingMagicWandPopup", "UsingMagicSwapPopup", "UsingBombTriggerPopup" })
		{
			string item = name;
			Runtime.RegisterPrefab("Prefabs/Popup/" + item, () =>
			{
				GameObject go = Popup(typeof(UsingItemPopup)).gameObject;
				go.name = item;
				return go;
			});
		}

		// The board's obstacles with their scripts (Scenes makes plain sprite effects of them), and
		// the cell's boss prefab: the ninja, its damage points on the six cells around it. The chain
		// man's stage and cell come with its Init (the prefab holds none).
		Runtime.KeepEmpty(typeof(ChainMan), "_stage", "_basehold");
		foreach (Type type in new[] { typeof(Egg), typeof(ChainMan), typeof(Jelly), typeof(ThiefWall), typeof(FoundThief), typeof(DamagePoint) })
		{
			Type part = type;
			Runtime.RegisterPrefab("Board/" + part.Name, () => { GameObject go = new GameObject(part.Name); go.AddComponent<PackedSprite>(); go.AddComponent(part); return go; });
		}
		foreach (ThiefCategory category in new[] { ThiefCategory.ThiefA, ThiefCategory.ThiefB, ThiefCategory.ThiefC, ThiefCategory.ThiefD, ThiefCategory.ThiefE, ThiefCategory.ThiefF })
		{
			ThiefCategory kind = category;
			Runtime.RegisterPrefab("Board/" + kind, () => { GameObject go = new GameObject(kind.ToString()); go.AddComponent<PackedSprite>(); go.AddComponent<Thief>()._category = kind; return go; });
		}
		Runtime.RegisterPrefab("Board/Ninja", () =>
		{
			Ninja boss = new GameObject("Ninja").AddComponent<Ninja>();
			boss.category = BossCategory.Ninja;
			Set(boss, "damagePoints", new[] { LPDirection.North, LPDirection.NorthWest, LPDirection.NorthEast, LPDirection.SouthWest, LPDirection.SouthEast, LPDirection.South });
			return boss.gameObject;
		});
		Runtime.RegisterPrefab("Board/BaseHold", () =>
		{
			BaseHold cell = new GameObject("BaseHold").AddComponent<BaseHold>();
			Set(cell, "_ninjaPrefab", Resources.Load("Board/Ninja"));
			return cell.gameObject;
		});

		Runtime.RegisterPrefab("Prefabs/Popup/MissionPopup", () =>
		{
			MissionPopup popup = (MissionPopup)Popup(typeof(MissionPopup));
			popup._missionItem = (GameObject)Resources.Load("Prefabs/Popup/MissionItem");
			return popup.gameObject;
		});

		// The ruby sale offered before a stop: its packages, and the close that goes on to the fail.
		Runtime.RegisterPrefab("Prefabs/Popup/RubySalePopup", () =>
		{
			RubySalePopup popup = (RubySalePopup)Popup(typeof(RubySalePopup));
			popup._rubyListItem = (GameObject)Resources.Load("Prefabs/Popup/RubyListItem");
			Button(popup.gameObject, "Close", popup, "OnCloseButtonClicked");
			return popup.gameObject;
		});

		Runtime.RegisterPrefab("Prefabs/Popup/PausePopup", () =>
		{
			LPCommonPopup popup = Popup(typeof(PausePopup));
			Button(popup.gameObject, "Continue", popup, "OnButtonClickedContinue");
			Button(popup.gameObject, "Restart", popup, "OnButtonClickedRestart");
			Button(popup.gameObject, "Exit", popup, "OnButtonClickedExit");
			return popup.gameObject;
		});

		Runtime.RegisterPrefab("Prefabs/Popup/ContinuePopup", () =>
		{
			LPCommonPopup popup = Popup(typeof(ContinuePopup));
			Wire(popup, "_buttonContinue", "OnButtonClickedPurchaseMove");
			Wire(popup, "_buttonStop", "OnButtonClickedStop");
			Set(popup, "_missionItem", Resources.Load("Prefabs/Popup/MissionItem"));
			Set(popup, "_items", new[] { Child(popup.gameObject, "Item0"), Child(popup.gameObject, "Item1"), Child(popup.gameObject, "Item2") });
			return popup.gameObject;
		});

		Runtime.RegisterPrefab("Prefabs/Popup/LevelResultPopup", () =>
		{
			LevelResultPopup popup = (LevelResultPopup)Popup(typeof(LevelResultPopup));
			// The buttons, each with the clip it plays when it shows.
			string[] buttons = { "_closeButton", "OnLevelMainButtonClicked", "_nextLevelButton", "OnNextLevelButtonClicked",
				"_retryLevelButton", "OnRetryLevelButtonClicked", "_restartLevelButton", "OnRestartLevelButtonClicked",
				"_jumpButton", "OnJumpLevelButtonClicked", "_menualButton", "OnMenualButtonClicked", "_eventOKButton", "OnEventOKButtonClicked" };
			for (int i = 0; i < buttons.Length; i += 2)
			{
				Wire(popup, buttons[i], buttons[i + 1]);
				popup.transform.Find(buttons[i]).gameObject.AddComponent<Animation>();
			}
			popup._bonusMedalAni = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				popup._bonusMedalAni[i] = Child(popup.gameObject, "BonusMedal" + i);
				popup._bonusMedalAni[i].AddComponent<Animation>();
			}
			return popup.gameObject;
		});

		// The ranking popup with its two notices: the ranking-up, and the beaten friends (three slots).
		Runtime.RegisterPrefab("Prefabs/Popup/PlayRankingPopup", () =>
		{
			PlayRankingPopup popup = (PlayRankingPopup)Popup(typeof(PlayRankingPopup));
			Set(popup, "_closeButton", Button(popup.gameObject, "_closeButton", popup, "OnCloseButtonClicked").AddComponent<LPButton>());
			Set(popup, "_shareButton", Button(popup.gameObject, "_shareButton", popup, "OnShareButtonClicked").AddComponent<LPButton>());
			popup._rankingUpPopup = Child(popup.gameObject, "RankingUp").AddComponent<ResultRankingUpPopup>();
			popup._beatLevelPopup = Child(popup.gameObject, "BeatLevel").AddComponent<ResultBeatLevelPopup>();
			popup._beatLevelPopup._others = new ResultBeatLevelUser[3];
			for (int i = 0; i < 3; i++)
				popup._beatLevelPopup._others[i] = Child(Child(popup._beatLevelPopup.gameObject, "Friend" + i), "User").AddComponent<ResultBeatLevelUser>();
			return popup.gameObject;
		});

		// The tutorial's guide (level 1): the base that slides in with the character, the hint and
		// the touch prompt; the pointing finger; the skip button; the background that takes the touch.
		Runtime.RegisterPrefab("Prefabs/Tutorial/Tutorial_0", () =>
		{
			GameObject go = new GameObject("Tutorial_0");
			Tutorial_0_Control guide = go.AddComponent<Tutorial_0_Control>();
			Button(go, "BackGround", guide, "BackGroundTouch");
			guide._smallBase = Child(go, "_smallBase").AddComponent<UISprite>();
			guide._brownNormal = Child(guide._smallBase.gameObject, "_brownNormal").AddComponent<UISprite>();
			guide._tutorialDesc = Child(guide._smallBase.gameObject, "_tutorialDesc").AddComponent<UILabel>();
			guide._touchScreen = Child(guide._smallBase.gameObject, "_touchScreen").AddComponent<UILabel>();
			guide._touchScreen.text = Localization.Get("tutorial_touch_screen");
			guide._arrowFinger = Child(go, "_arrowFinger");
			guide._arrowFingerAnimator = guide._arrowFinger.AddComponent<Animator>();
			guide._arrowLocation = Child(guide._arrowFinger, "_arrowLocation").transform;
			guide._skipButton = Button(go, "_skipButton", guide, "SkipButtonClicked").GetComponent<UIButton>();
			go.SetActive(false);
			return go;
		});
	}

	// The board, its middle in the camera's middle; the HUD: the background with its counters, and
	// the pause, item and minimon buttons that call their GameUIControl handlers.
	static partial void StageParts(GameUIControl gameUI, Stage stage)
	{
		Transform anchor = Child(stage.gameObject, "_anchor").transform;
		anchor.localPosition = new Vector3(34f - 4f * Stage.BASE_DIS_X, 240f - 5f * Stage.BASE_DIS_Y, 0f);
		Set(stage, "_anchor", anchor);
		GameObject ui = gameUI.gameObject;
		GameObject background = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Background/Bg_2"));
		background.transform.parent = ui.transform;
		Set(gameUI, "_background", background.GetComponent<Background>());
		// The background's other mission counters (the block one comes with it), each with its labels.
		foreach (string[] part in new[] { new[] { "MissionScore", "_score", "_destScore" }, new[] { "MissionChoco", "_count" }, new[] { "MissionBoss", "_bossHP" }, new[] { "MissionThief", "_remainThief" }, new[] { "MissionChainman", "_remainChainman" } })
		{
			GameObject go = Child(background, part[0]);
			Component counter = go.AddComponent(typeof(Background).Assembly.GetType(part[0]));
			for (int i = 1; i < part.Length; i++) Set(counter, part[i], Child(go, part[i]).AddComponent<SpriteText>());
			Set(background.GetComponent<Background>(), "_m" + part[0].Substring(1), counter);
		}
		gameUI._pauseButton = HudButton(ui, "_pauseButton", gameUI, "OnButtonSetting");
		gameUI._itemHammerButton = HudButton(ui, "_itemHammerButton", gameUI, "OnButtonItemA");
		gameUI._itemRainbowButton = HudButton(ui, "_itemRainbowButton", gameUI, "OnButtonItemB");
		gameUI._itemMovePlusButton = HudButton(ui, "_itemMovePlusButton", gameUI, "OnButtonItemC");
		gameUI._itemRefreshButton = HudButton(ui, "_itemRefreshButton", gameUI, "OnButtonItemD");
		gameUI._itemMagicSwapButton = HudButton(ui, "_itemMagicSwapButton", gameUI, "OnButtonItemE");
		gameUI._itemBombTriggerButton = HudButton(ui, "_itemBombTriggerButton", gameUI, "OnButtonItemF");
		gameUI._minimonButton = HudButton(ui, "_minimonButton", gameUI, "OnButtonMinimon");
		// The HUD's dimming while a tutorial lasts, and the tutorial's own UI root where its guides go.
		GameObject dimming = Child(ui, "_tutorialTransparency");
		Set(gameUI, "_tutorialTransparency", dimming.AddComponent<Animator>());
		dimming.SetActive(false);
		GameObject tutorial = UiRoot("Tutorial_Root");
		Tutorial_Root root = tutorial.AddComponent<Tutorial_Root>();
		Set(root, "_anchor", Child(tutorial, "_anchor").transform);
		Set(root, "_root", tutorial.GetComponent<UIRoot>());
		// The bomb trigger's curtain, hidden until the item is chosen, whose button pushes the trigger.
		BombTrigger trigger = Child(ui, "_bombTriggerCurtain").AddComponent<BombTrigger>();
		Set(gameUI, "_bombTriggerCurtain", trigger);
		Set(trigger, "_triggerButton", HudButton(trigger.gameObject, "_triggerButton", trigger, "OnButtonPushTrigger"));
		trigger.gameObject.SetActive(false);
	}

	static EZUIButton HudButton(GameObject parent, string name, MonoBehaviour target, string method)
	{
		EZUIButton button = Child(parent, name).AddComponent<EZUIButton>();
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}

	// A popup: its script on a panel of its own.
	static LPCommonPopup Popup(Type type)
	{
		GameObject go = new GameObject(type.Name);
		go.AddComponent<UIPanel>();
		return (LPCommonPopup)go.AddComponent(type);
	}

	// A button of the popup, kept in its field, wired to one of its methods.
	static void Wire(MonoBehaviour popup, string field, string method)
	{
		Set(popup, field, Button(popup.gameObject, field, popup, method).GetComponent<UIButton>());
	}
}
