// The minimon screens: the lists of the minimon, gacha, evolution, collection and treasure box popups
// with their rows (each a button, as the editor wires it), the evolution's picked slots, the ingredient
// list beside the minimon list, and the minimon prefabs of the minimon pack.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMinimon()
	{
		// The popup a row or part works for is set at run time.
		Runtime.KeepEmpty(typeof(MinimonListItem), "_popup", "_friendPopup");
		Runtime.KeepEmpty(typeof(EvolutionListItem), "_popup");
		Runtime.KeepEmpty(typeof(EvolutionMinimon), "_evolutionPopup");
		Runtime.KeepEmpty(typeof(EvolutionIngredient), "_evolutionListPopup");
		Runtime.KeepEmpty(typeof(MinimonCollectionSet), "_popup");
		Runtime.KeepEmpty(typeof(TreasureBoxListItem), "_popup");

		Popup<MinimonListPopup>("MinimonListPopup", (go, popup) =>
		{
			UIDraggablePanel2 minimons = MinimonList(go, "Minimons", typeof(MinimonListItem), "OnButtonClicked");
			Set(popup, "_dragPanel", minimons);
			// The ingredient view that takes the list's place.
			EvolutionIngredientInventory inventory = Child(go, "Ingredients").AddComponent<EvolutionIngredientInventory>();
			Set(inventory, "_dragPanel", MinimonList(inventory.gameObject, "All", typeof(IngredientListItem), "OnButtonIngredientClicked"));
			Set(inventory, "_ingredients", Slots<EvolutionIngredient>(inventory.gameObject, 4, i => "Needed" + i, "OnButtonIngredientClicked"));
			Set(popup, "_ingredientInventory", inventory);
			Set(popup, "_minimonListObjects", new List<GameObject> { minimons.gameObject });
			Set(popup, "_ingredientListObjects", new List<GameObject> { inventory.gameObject });
		});
		Popup<MinimonGachaPopup>("MinimonGachaPopup", (go, popup) =>
			popup._dragPanel = MinimonList(go, "Notices", typeof(EventInfoListItem), "OnThumnailImageClicked"));
		Popup<EvolutionListPopup>("EvolutionListPopup", (go, popup) =>
		{
			Set(popup, "_dragPanel", MinimonList(go, "Minimons", typeof(EvolutionListItem), "OnButtonClicked"));
			// A picked slot's name gives its place: A, B, C...
			Set(popup, "_selectedMinimons", Slots<EvolutionMinimon>(go, RowLength, i => ((char)('A' + i)).ToString(), "OnButtonCancel"));
		});
		Popup<EvolutionIngredientDetailPopup>("EvolutionIngredientPopup", (go, popup) =>
			Set(popup, "_dragPanel", MinimonList(go, "Minimons", typeof(IngredientMinimonListItem), "OnButtonMinimonClicked")));
		// A set shows its minimons from the top grade down; a tap on one asks for the set's reward.
		Runtime.RegisterPrefab("Minimon/MinimonCollectionSet", () =>
		{
			GameObject set = new GameObject("MinimonCollectionSet");
			Set(set.AddComponent<MinimonCollectionSet>(), "_lstMinimon", Slots<MinimonCollectionItem>(set, 4, i => "Minimon" + i, "OnButtonRewardClicked"));
			return set;
		});
		Popup<MinimonCollectionPopup>("MinimonCollectionPopup", (go, popup) =>
			Set(popup, "_dragPanel", List(go, "Sets", "Minimon/MinimonCollectionSet", typeof(MinimonCollectionSet))));
		Popup<TreasureBoxPopup>("TreasureBoxPopup", (go, popup) =>
			Set(popup, "_dragPanel", MinimonList(go, "Boxes", typeof(TreasureBoxListItem), "OnReceiveButtonClicked")));
		// The box's opening and its sparkle play once.
		Popup<TreasureBoxResultPopup>("TreasureBoxResultPopup", (go, popup) =>
		{
			foreach (string field in new[] { "_spriteAnimOpen", "_spriteAnimEffect" })
			{
				GameObject part = Child(go, field);
				part.AddComponent<UISprite>();
				UISpriteAnimation once = part.AddComponent<UISpriteAnimation>();
				once.loop = false;
				Set(popup, field, once);
			}
		});
		Popup<TreasureBoxInfoPopup>("TreasureBoxInfoPopup", (go, popup) =>
		{
			Set(popup, "_dragPanelReward", List(go, "Rewards", "Minimon/TreasureBoxRewardListItem", typeof(TreasureBoxRewardListItem)));
			Set(popup, "_dragPanelLevel", MinimonList(go, "Levels", typeof(TreasureBoxLevelListItem), "OnLevelButtonClicked"));
		});

		// The minimon prefabs of the minimon pack: the animated sprite the puzzle's background shows.
		foreach (string name in new[] { "m_001", "m_003", "m_004", "m_005" })
		{
			string prefab = name;
			Runtime.RegisterPrefab(prefab, () =>
			{
				GameObject go = new GameObject(prefab);
				go.AddComponent<MeshRenderer>();
				go.AddComponent<PackedSprite>();
				return go;
			});
		}
	}

	// A popup at Prefabs/Popup/<name> with its script and panel, wired further by the given step.
	static void Popup<T>(string name, Action<GameObject, T> wire) where T : LPCommonPopup
	{
		Runtime.RegisterPrefab("Prefabs/Popup/" + name, () =>
		{
			GameObject go = new GameObject(name);
			go.AddComponent<UIPanel>();
			wire(go, go.AddComponent<T>());
			return go;
		});
	}

	// A list whose rows are buttons wired to the method of the row's script.
	static UIDraggablePanel2 MinimonList(GameObject parent, string name, Type item, string method)
	{
		string path = "Minimon/" + item.Name;
		if (!Runtime.HasPrefab(path))
			Runtime.RegisterPrefab(path, () =>
			{
				GameObject go = new GameObject(item.Name);
				Tappable(go, (MonoBehaviour)go.AddComponent(item), method);
				return go;
			});
		return List(parent, name, path, item);
	}

	// Parts of a script's array, each a button wired to the method of the part's own script.
	static T[] Slots<T>(GameObject parent, int count, Func<int, string> name, string method) where T : MonoBehaviour
	{
		T[] slots = new T[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = Child(parent, name(i));
			slots[i] = go.AddComponent<T>();
			Tappable(go, slots[i], method);
		}
		return slots;
	}

	static void Tappable(GameObject go, MonoBehaviour target, string method)
	{
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
	}
}
