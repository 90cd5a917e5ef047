// The lobby's part of the tables: the map's pool templates (level, gate and bonus buttons, roads,
// photos), what the lobby scene holds besides (scrolling, side list, event buttons, chapter popup)
// and the popups the lobby opens, each on the prefab rule's root with its parts and buttons.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLobby()
	{
		// The stage a button sits on and the event stage of an event level are set by their Init.
		Runtime.KeepEmpty(typeof(HorizontalButton), "_stage");
		Runtime.KeepEmpty(typeof(HorizontalLevel), "_event");

		Runtime.RegisterPrefab("Prefabs/Popup/LevelStartPopup", LevelStartPopup);

		// The notice popup: its close and detail buttons and the hide-for-today toggle, whose change
		// it hears.
		Runtime.RegisterPrefab("Prefabs/Popup/NoticePopup", () =>
		{
			NoticePopup popup = Prefab("Prefabs/Popup/NoticePopup")().GetComponent<NoticePopup>();
			Button(popup.gameObject, "Close", popup, "OnClosePopupButtonClicked");
			popup._detailButton = Button(popup.gameObject, "_detailButton", popup, "OnDetailButtonClicked");
			GameObject expose = Child(popup.gameObject, "_exposeCheck");
			expose.AddComponent<BoxCollider>();
			popup._exposeCheck = expose.AddComponent<UIToggle>();
			popup._exposeCheck.onChange.Add(new EventDelegate(popup, "SelectExposeButton"));
			return popup.gameObject;
		});

		// The bonus level's reward popup and its OK button.
		Runtime.RegisterPrefab("Prefabs/Popup/BonusLevelPopup", () =>
		{
			LPCommonPopup popup = Prefab("Prefabs/Popup/BonusLevelPopup")().GetComponent<BonusLevelPopup>();
			Button(popup.gameObject, "OK", popup, "OnOkay");
			return popup.gameObject;
		});

		// A minimon's details: a player's profile with their minimon (panel A, with the heart
		// button) or a minimon alone (panel B); each panel has its picture, badges, texts and
		// button.
		Runtime.RegisterPrefab("Prefabs/Popup/MinimonDetailPopup", () =>
		{
			LPCommonPopup popup = Prefab("Prefabs/Popup/MinimonDetailPopup")().GetComponent<MinimonDetailPopup>();
			GameObject[] panels = { Child(popup.gameObject, "_goA"), Child(popup.gameObject, "_goB") };
			Set(popup, "_goA", panels[0]);
			Set(popup, "_goB", panels[1]);
			Button(panels[0], "ButtonA", popup, "OnButtonClickedA");
			Button(panels[1], "ButtonB", popup, "OnButtonClickedB");
			Set(popup, "_btnSend", Button(panels[0], "_btnSend", popup, "OnButtonClickedSend").GetComponent<UIButton>());
			Button(popup.gameObject, "Close", popup, "OnClosePopupButtonClicked");
			foreach (string field in new[] { "_lstSpriteMinimon", "_lstLimited", "_lstNew", "_lstMax", "_lstExpired", "_lstCount", "_lstLabelCount", "_lstLabelDesc", "_lstLabelButton" })
			{
				Type element = typeof(MinimonDetailPopup).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).FieldType.GetElementType();
				Array row = Array.CreateInstance(element, panels.Length);
				for (int i = 0; i < panels.Length; i++)
				{
					GameObject part = Child(panels[i], field);
					row.SetValue(element == typeof(GameObject) ? (object)part : part.AddComponent(element), i);
				}
				Set(popup, field, row);
			}
			return popup.gameObject;
		});

		// A friend's minimons, a row each.
		Runtime.RegisterPrefab("Prefabs/Popup/FriendMinimonListPopup", () =>
		{
			LPCommonPopup popup = Prefab("Prefabs/Popup/FriendMinimonListPopup")().GetComponent<FriendMinimonListPopup>();
			Set(popup, "_dragPanel", List(popup.gameObject, "_dragPanel", "Prefabs/Popup/FriendMinimonListItem", typeof(FriendMinimonListItem)));
			Button(popup.gameObject, "Close", popup, "OnClosePopupButtonClicked");
			return popup.gameObject;
		});

		// A chapter of the map, which a drag on it scrolls.
		Runtime.RegisterPrefab("Lobby/HorizontalStage", () =>
		{
			GameObject go = new GameObject("HorizontalStage");
			go.AddComponent<HorizontalStage>();
			go.AddComponent<BoxCollider>().size = new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, 0f);
			go.AddComponent<UIDragScrollView>();
			return go;
		});

		// A chapter of the side list, which takes the map to its chapter.
		Runtime.RegisterPrefab("Lobby/SideMapListItem", () =>
		{
			GameObject go = new GameObject("SideMapListItem");
			Tappable(go, "Button", go.AddComponent<SideMapListItem>(), "OnChapterButtonClicked");
			return go;
		});

		// A level button: its button over the sprite, medal and number labels (one shows at a
		// time), and the box of photos of who is on the level.
		Runtime.RegisterPrefab("Pool/indexer/HorizontalLevel", () =>
		{
			GameObject go = new GameObject("HorizontalLevel");
			HorizontalLevel level = go.AddComponent<HorizontalLevel>();
			GameObject button = MapButton(level, "OnButtonClickedLevel");
			level._grade = Child(button, "_grade").AddComponent<UISprite>();
			level._light = Child(button, "_light").AddComponent<UISprite>();
			foreach (string label in new[] { "_brownLabel", "_whiteLabel", "_eventLabel", "_goldLabel", "_silverLabel", "_bronzeLabel" })
			{
				GameObject part = Child(button, label);
				Set(level, label, part.AddComponent<UILabel>());
				part.SetActive(false);
			}
			level._photoBox = PhotoBox(go);
			go.SetActive(false);
			return go;
		});

		Runtime.RegisterPrefab("Pool/indexer/HorizontalGate", () =>
		{
			GameObject go = new GameObject("HorizontalGate");
			HorizontalGate gate = go.AddComponent<HorizontalGate>();
			MapButton(gate, "OnButtonClickedGate");
			GameObject light = Child(go, "_light");
			light.AddComponent<UISprite>();
			Set(gate, "_light", light);
			gate._photoBox = PhotoBox(go);
			go.SetActive(false);
			return go;
		});

		// The bonus button: its road of four dots while locked and four lines once open.
		Runtime.RegisterPrefab("Pool/indexer/HorizontalBonus", () =>
		{
			GameObject go = new GameObject("HorizontalBonus");
			HorizontalBonus bonus = go.AddComponent<HorizontalBonus>();
			MapButton(bonus, "OnButtonClickedBonus");
			foreach (string part in new[] { "_dot", "_line" })
			{
				GameObject anchor = Child(go, part + "Anchor");
				Set(bonus, part + "Anchor", anchor);
				UISprite[] row = new UISprite[4];
				for (int i = 0; i < row.Length; i++) row[i] = Child(anchor, part + i).AddComponent<UISprite>();
				Set(bonus, part, row);
			}
			go.SetActive(false);
			return go;
		});

		// A piece of road: its dot and line sprites come from the road atlas.
		Runtime.RegisterPrefab("Pool/indexer/HorizontalRoad", () =>
		{
			GameObject go = new GameObject("HorizontalRoad");
			HorizontalRoad road = go.AddComponent<HorizontalRoad>();
			UIAtlas atlas = RoadAtlas();
			foreach (string part in new[] { "_dot", "_line" })
			{
				UISprite sprite = Child(go, part).AddComponent<UISprite>();
				sprite.atlas = atlas;
				Set(road, part, sprite);
			}
			go.SetActive(false);
			return go;
		});

		// The all-gold effect: its twinkling stars and its medal star play their clips.
		Runtime.RegisterPrefab("Pool/indexer/HorizontalStageAllGoldEff", () =>
		{
			GameObject go = new GameObject("HorizontalStageAllGoldEff");
			HorizontalStageAllGoldEff effect = go.AddComponent<HorizontalStageAllGoldEff>();
			effect._medalEff = Child(go, "_medalEff");
			effect._medalStar = Child(effect._medalEff, "_medalStar").AddComponent<UISprite>();
			effect._medalStar.gameObject.AddComponent<Animation>();
			effect._middleStarEff = new UISprite[4];
			for (int i = 0; i < effect._middleStarEff.Length; i++)
			{
				effect._middleStarEff[i] = Child(go, "_middleStarEff" + i).AddComponent<UISprite>();
				effect._middleStarEff[i].gameObject.AddComponent<Animation>();
			}
			go.SetActive(false);
			return go;
		});

		// The medal burst of an opened level or gate: its sprite plays once.
		Runtime.RegisterPrefab("Pool/indexer/HorizontalMedalEffect", () =>
		{
			GameObject go = new GameObject("HorizontalMedalEffect");
			go.AddComponent<UISprite>();
			go.AddComponent<UISpriteAnimation>().loop = false;
			go.SetActive(false);
			return go;
		});

		// A friend's photo, which opens the friend's profile when tapped.
		Runtime.RegisterPrefab("Pool/indexer/HorizontalPhoto", () =>
		{
			GameObject go = new GameObject("HorizontalPhoto");
			HorizontalPhoto photo = go.AddComponent<HorizontalPhoto>();
			photo._colliderPhoto = Tappable(go, "_colliderPhoto", photo, "OnButtonClickedPhoto").GetComponent<BoxCollider>();
			photo._goMinimon = Child(go, "_goMinimon");
			photo._minimon = Child(photo._goMinimon, "_minimon").AddComponent<UITexture>();
			go.SetActive(false);
			return go;
		});
	}

	// The level start popup: the lines of the level's goal (each with the parts the code places
	// beside its text), the three item slots, what the level may give, the friends' scores, and its
	// play and close buttons.
	static GameObject LevelStartPopup()
	{
		LevelStartPopup popup = Prefab("Prefabs/Popup/LevelStartPopup")().GetComponent<LevelStartPopup>();
		GameObject go = popup.gameObject;
		Button(go, "Play", popup, "OnPlayButtonClicked");
		Button(go, "Close", popup, "OnCloseButtonClicked");
		popup._rankingListItem = (GameObject)Resources.Load("Prefabs/Popup/LevelRankingListItem");

		// Three item slots, each a toggle over the item's sprite that equips or puts back its item.
		popup._items = new UISprite[3];
		popup._itemToggle = new UIToggle[3];
		popup._itemButton = new UIButton[3];
		popup._selectItemAni = new Animation[3];
		popup._selectItemLight = new Animation[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Child(go, "Item" + i);
			slot.AddComponent<BoxCollider>();
			popup._itemButton[i] = slot.AddComponent<UIButton>();
			popup._itemToggle[i] = slot.AddComponent<UIToggle>();
			popup._itemToggle[i].onChange.Add(new EventDelegate(popup, "SelectItem0" + (i + 1)));
			popup._items[i] = Child(slot, "Sprite").AddComponent<UISprite>();
			popup._selectItemAni[i] = slot.AddComponent<Animation>();
			popup._selectItemLight[i] = Child(slot, "Light").AddComponent<Animation>();
		}
		// What the level may give, with its grade.
		popup._goIngredients = Child(go, "_goIngredients");
		popup._ingredients = new UITexture[3];
		popup._stars = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			popup._ingredients[i] = Child(popup._goIngredients, "_ingredients" + i).AddComponent<UITexture>();
			popup._stars[i] = Child(popup._ingredients[i].gameObject, "_stars").AddComponent<UISprite>();
		}

		popup._conditions = Child(go, "_conditions");
		string[] goals = { "_goalScore", "score_label", "_clearJelly", "icon", "_moveCake", "icon", "_clearBoss", "image",
			"_clearThief", "image", "_clearThiefEvent", "image", "_clearChainman", "icon", "_clearBlock", null, "_clearHyper", null, "_clearEgg", null };
		for (int i = 0; i < goals.Length; i += 2)
		{
			GameObject line = Child(popup._conditions, goals[i]);
			Set(popup, goals[i], line.AddComponent<UILabel>());
			if (goals[i + 1] == "score_label") Child(line, goals[i + 1]).AddComponent<UILabel>();
			else if (goals[i + 1] != null) Child(line, goals[i + 1]).AddComponent<UISprite>();
		}
		// The blocks and friends to clear, each with its count; a hyper block (one or a pair) is
		// made from its template for each that the goal names.
		popup._normalBlock = Counted(popup._clearBlock.gameObject, "_normalBlock", 4);
		popup._friends = Counted(popup._clearEgg.gameObject, "_friends", 3);
		popup._hyper = Child(go, "_hyper");
		Child(popup._hyper, "hyper").AddComponent<UISprite>();
		popup._hyperCombi = Child(go, "_hyperCombi");
		Child(popup._hyperCombi, "hyper_01").AddComponent<UISprite>();
		Child(popup._hyperCombi, "hyper_02").AddComponent<UISprite>();
		foreach (GameObject hyper in new[] { popup._hyper, popup._hyperCombi })
		{
			Child(hyper, "count").AddComponent<UILabel>();
			hyper.SetActive(false);
		}
		return go;
	}

	// Sprites of a goal line, each with its count label.
	static UISprite[] Counted(GameObject parent, string name, int count)
	{
		UISprite[] row = new UISprite[count];
		for (int i = 0; i < count; i++)
		{
			row[i] = Child(parent, name + i).AddComponent<UISprite>();
			Child(row[i].gameObject, "count").AddComponent<UILabel>();
		}
		return row;
	}

	static partial void LobbyScene(NewLobbyControl lobby)
	{
		GameObject ui = lobby.gameObject;
		// The chapters lie side by side, a screen wide each, and one shows at a time; a drag or the
		// spring moves them.
		UIDraggablePanel2 chapters = lobby._stageController._scroll;
		chapters.movement = UIScrollView.Movement.Horizontal;
		chapters.cellSize = UnityEngine.Screen.width;
		chapters.panel.baseClipRegion = new Vector4(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height);
		Set(lobby._stageController, "_spring", Spring(chapters));

		// The side list of chapters slides in from its button and out with its close button.
		SideMapController side = lobby._sideMapController;
		Button(ui, "SideMapButton", side, "OnSideMapOpenClicked");
		side._sideMapVeiw = Child(side.gameObject, "_sideMapVeiw");
		Button(side._sideMapVeiw, "Close", side, "OnSideMapCloseClicked");
		side._dragPanel.transform.parent = side._sideMapVeiw.transform;
		Set(side, "_spring", Spring(side._dragPanel));

		// The event buttons, each wired to its handler (adding a button points its first delegate
		// at the handler again), hidden until their event is on; an event's timer sits on its
		// button, the buff timer apart.
		string[] buttons = { "_eventStageButton", "OnEventButtonClicked", "_eventStage", "_comebackButton", "OnWakeUpButtonClicked", null,
			"_jamesButton", "OnJamesButtonClick", "_jamesEvent", "_brownButton", "OnBrownButtonClick", "_brownEvent",
			"_christmasButton", "OnChristmasButtonClicked", null, "_luckybagButton", "OnLuckyBagButtonClicked", null,
			"_collectMinimonButton", "OnCollectMinimonButtonClicked", "_collectMinimonEvent",
			"_collectionEventButton", "OnCollectionEventButtonClicked", "_collectionEvent",
			"_valentainButton", "OnValentainButtonClicked", "_valentainEvent", "_competitionButton", "OnCompetitionButtonClicked", null };
		for (int i = 0; i < buttons.Length; i += 3)
		{
			GameObject button = Button(ui, buttons[i], lobby, buttons[i + 1]);
			Set(lobby, buttons[i], button.GetComponent<UIButton>());
			if (buttons[i + 2] != null) Set(lobby, buttons[i + 2], Child(button, buttons[i + 2]).AddComponent<TimeBaseItem>());
			button.SetActive(false);
		}
		lobby._buffUI = Child(ui, "_buffUI").AddComponent<TimeBaseItem>();
		lobby._eventThumnail = Child(lobby._eventStageButton.gameObject, "_eventThumnail").AddComponent<UITexture>();
		lobby._eventStageOpen = Child(lobby._eventStageButton.gameObject, "_eventStageOpen");
		lobby._eventStageResult = Child(lobby._eventStageButton.gameObject, "_eventStageResult");

		// The chapter popup that a gate opens: the chapter's picture and its prices, the ruby and
		// coin buttons that open it, and its close button. It waits hidden.
		GameObject popup = Child(ui, "ChapterPopup");
		popup.AddComponent<UIPanel>();
		ChapterPopup chapter = popup.AddComponent<ChapterPopup>();
		Set(chapter, "_rubyButton", Button(popup, "_rubyButton", chapter, "OnButtonClickedRuby").GetComponent<UIButton>());
		Set(chapter, "_coinButton", Button(popup, "_coinButton", chapter, "OnButtonClickedCoin").GetComponent<UIButton>());
		Button(popup, "Close", chapter, "OnClosePopupButtonClicked");
		popup.SetActive(false);
		lobby._chapterPopup = chapter;
	}

	// The spring that moves a list to a place, still until then.
	static SpringPanel Spring(UIScrollView list)
	{
		SpringPanel spring = list.gameObject.AddComponent<SpringPanel>();
		spring.enabled = false;
		return spring;
	}

	// The button of a map button, wired to its handler, with the button's sprite under it.
	static GameObject MapButton(HorizontalButton target, string method)
	{
		GameObject button = Tappable(target.gameObject, "_btn", target, method);
		Set(target, "_btn", button.GetComponent<UIButton>());
		target._colliderButton = button.GetComponent<BoxCollider>();
		Set(target, "_sprite", Child(button, "_sprite").AddComponent<UISprite>());
		return button;
	}

	// The box of photos on a map button; tapping it spreads the photos or opens the one profile.
	static HorizontalPhotoBox PhotoBox(GameObject parent)
	{
		HorizontalPhotoBox box = Child(parent, "_photoBox").AddComponent<HorizontalPhotoBox>();
		box._colliderPhoto = box.gameObject.AddComponent<BoxCollider>();
		box.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(box, "OnButtonClickedPhoto"));
		return box;
	}

	// A part that takes taps (a collider and a button) wired to a method of a script.
	static GameObject Tappable(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	// The road pieces' sizes: straight pieces are a road wide (60), curves two roads square.
	static UIAtlas RoadAtlas()
	{
		UIAtlas atlas = new GameObject("RoadAtlas").AddComponent<UIAtlas>();
		foreach (string part in new[] { "dot", "line" })
			foreach (string piece in new[] { "START", "END", "WIEO", "SINO", "EINO", "SIEO", "NIWO", "SIWO" })
				atlas.spriteList.Add(new UISpriteData { name = "road_" + part + "_" + piece,
					width = piece == "SINO" ? 60 : 120, height = piece == "START" || piece == "END" || piece == "WIEO" ? 60 : 120 });
		return atlas;
	}
}
