// The friends' and mailbox popups: the item templates of their lists, with the row buttons
// the editor wires, and the parts whose code plays an animation on them.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterFriends()
	{
		Row(typeof(FriendListItem), "_sendButton", "OnInviteButtonClicked");
		Row(typeof(GiftListItem), "_sendButton", "OnSendGiftButtonClicked");
		Row(typeof(WakeupListItem), "_sendButton", "OnInviteButtonClicked");
		Row(typeof(RequestFriendListItem), "_requestButton", "OnRequestButtonClicked");
		Row(typeof(RankingListItem), "_sendButton", "OnSendHeartButtonClicked");
		Row(typeof(MessageListItem), "_acceptBtn", "OnMessageAcceptButtonClicked");
		Runtime.beforeFill += FriendsParts;
	}

	// A list row: the prefab carries the row's script and its button, wired to the script's method.
	static void Row(Type item, string button, string method)
	{
		Runtime.RegisterPrefab("Prefabs/Friends/" + item.Name, () =>
		{
			GameObject go = new GameObject(item.Name);
			MonoBehaviour script = (MonoBehaviour)go.AddComponent(item);
			Set(script, button, Button(go, button, script, method).GetComponent<UIButton>());
			return go;
		});
	}

	static GameObject Template(Type item) { return (GameObject)Resources.Load("Prefabs/Friends/" + item.Name); }

	static UIDraggablePanel2 FriendsList(Component popup, Type item)
	{
		return List(popup.gameObject, "_dragPanel", "Prefabs/Friends/" + item.Name, item);
	}

	static void FriendsParts(Component c)
	{
		if (c is FriendListPopup)
		{
			FriendListPopup popup = (FriendListPopup)c;
			popup._friendListItem = Template(typeof(FriendListItem));
			popup._giftListItem = Template(typeof(GiftListItem));
			popup._wakeupListItem = Template(typeof(WakeupListItem));
			popup._dragPanel = FriendsList(c, typeof(FriendListItem));
		}
		else if (c is RequestHeartPopup)
			((RequestHeartPopup)c)._dragPanel = FriendsList(c, typeof(RequestFriendListItem));
		else if (c is RankingPopup)
			((RankingPopup)c)._dragPanel = FriendsList(c, typeof(RankingListItem));
		else if (c is MessagePopup)
			((MessagePopup)c)._dragPanel = FriendsList(c, typeof(MessageListItem));
		else if (c is LevelStartPopup && ((LevelStartPopup)c)._rankingListItem == null)
			((LevelStartPopup)c)._rankingListItem = Template(typeof(LevelRankingListItem));
		else if (c is HeartPresentPopup)
		{
			GameObject icon = Child(c.gameObject, "_heartIcon");
			icon.AddComponent<Animation>();
			((HeartPresentPopup)c)._heartIcon = icon.AddComponent<UISprite>();
		}
		else if (c is FriendPointGachaPopup || c is ResultBeatLevelUser)
			c.gameObject.AddComponent<Animation>();
		// The level's ranking news after a play: the players' cards and the effect play their clips.
		else if (c is ResultRankingUpPopup)
			foreach (string part in new[] { "_me", "_other", "_otherLeft", "_otherRight" })
				Set(c, part, Animated(c, part));
		else if (c is ResultBeatLevelPopup)
			((ResultBeatLevelPopup)c)._rotateEff = Animated(c, "_rotateEff");
	}

	static GameObject Animated(Component owner, string name)
	{
		GameObject go = Child(owner.gameObject, name);
		go.AddComponent<Animation>();
		return go;
	}
}
