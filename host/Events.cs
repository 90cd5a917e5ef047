// The event part's scenes and prefabs: the lobby's event buttons, the event popups with their lists
// and row templates, and the event stage map.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterEvents()
	{
		// Set at run time to the map or popup that lays the part out.
		Runtime.KeepEmpty(typeof(HorizontalLevel), "_event");
		Runtime.KeepEmpty(typeof(TreasureLevel), "_main");
		Runtime.KeepEmpty(typeof(TreasureJoinListItem), "_popup");

		Action<Component> parts = Runtime.beforeFill;
		Runtime.beforeFill = c =>
		{
			parts(c);
			EventParts(c);
		};

		// The lucky bag's progress shows in the event progress popup.
		Runtime.RegisterPrefab("Prefabs/Popup/LuckyBagProgressPopup", () =>
		{
			GameObject go = new GameObject("LuckyBagProgressPopup");
			go.AddComponent<UIPanel>();
			go.AddComponent<EventProgressPopup>();
			return go;
		});

		// The free refill's heart plays its clip.
		Runtime.RegisterPrefab("Prefabs/Popup/HeartPresentPopup", () =>
		{
			GameObject go = new GameObject("HeartPresentPopup");
			go.AddComponent<UIPanel>();
			HeartPresentPopup popup = go.AddComponent<HeartPresentPopup>();
			GameObject heart = Child(go, "_heartIcon");
			popup._heartIcon = heart.AddComponent<UISprite>();
			heart.AddComponent<Animation>();
			return go;
		});

		// The event stage map: its ranking list, and the close button.
		Runtime.RegisterPrefab("Prefabs/Lobby/HorizontalEventStage", () =>
		{
			GameObject go = new GameObject("HorizontalEventStage");
			HorizontalEventStage stage = go.AddComponent<HorizontalEventStage>();
			stage._rankScroll = List(go, "_rankScroll", "Lobby/HorizontalRankListItem", typeof(HorizontalRankListItem));
			Set(stage, "_buttonClose", Button(go, "_buttonClose", stage, "OnButtonClickedClose").GetComponent<UIButton>());
			return go;
		});
	}

	// What the editor sets on the event parts: the popups' lists and row templates, and the lobby's
	// event anchor and buttons.
	static void EventParts(Component c)
	{
		if (c.transform.parent == null)
		{
			foreach (string[] list in Lists)
				if (c.GetType().Name == list[0])
					Set(c, list[1], List(c.gameObject, list[1], "Popup/" + list[2], typeof(LPCommon).Assembly.GetType(list[2])));
			TreasureLevelResultPopup result = c as TreasureLevelResultPopup;
			if (result != null)
				result._rankingListItem = Item("Popup/LevelRankingListItem", typeof(LevelRankingListItem));
			// The event info's hide-for-today toggle, whose change it hears.
			EventInfoPopup info = c as EventInfoPopup;
			if (info != null)
			{
				GameObject expose = Child(info.gameObject, "_exposeCheck");
				expose.AddComponent<BoxCollider>();
				UIToggle toggle = expose.AddComponent<UIToggle>();
				toggle.onChange.Add(new EventDelegate(info, "SelectExposeButton"));
				Set(info, "_exposeCheck", toggle);
			}
			// The login bonus popup closes with its scale effect (its OK waits for that when the attendance follows).
			LoginEventPopup login = c as LoginEventPopup;
			if (login != null) login._scaleEff = true;
			// The review popup's right label sits on its button.
			ReviewPopup review = c as ReviewPopup;
			if (review != null)
			{
				review._rightButton = Child(review.gameObject, "_rightButton").AddComponent<UIButton>();
				review._rightLabel = Child(review._rightButton.gameObject, "_rightLabel").AddComponent<UILabel>();
			}
		}

		NewLobbyControl lobby = c as NewLobbyControl;
		if (lobby == null) return;
		// The event stage map sits one screen above the map, inside the anchor that slides it into view.
		lobby._anchor = Child(lobby.gameObject, "_anchor");
		lobby._eventAnchor = Child(lobby._anchor, "_eventAnchor");
	}

	// Popup, list field, row script.
	static readonly string[][] Lists =
	{
		new[] { "TreasureIslandPopup", "_dragPanel", "TreasureIslandListItem" },
		new[] { "TreasureJoinPopup", "_dragPanel", "TreasureJoinListItem" },
		new[] { "TreasureRankPopup", "_dragPanel", "TreasureRankListItem" },
		new[] { "TreasureResultPopup", "_dragPanel", "TreasureRankListItem" },
		new[] { "CompetitionPopup", "_dragPanel", "CompetitionListItem" },
		new[] { "EventInfoPopup", "_dragPanel", "EventInfoListItem" },
	};

	// An item template: the prefab at the path carrying the item's script.
	static GameObject Item(string path, Type type)
	{
		if (!Runtime.HasPrefab(path))
			Runtime.RegisterPrefab(path, () =>
			{
				GameObject go = new GameObject(type.Name);
				go.AddComponent(type);
				return go;
			});
		return (GameObject)Resources.Load(path);
	}
}
