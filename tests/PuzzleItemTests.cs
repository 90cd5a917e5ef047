using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static PuzzleTests;

// In-game items: the HUD's item buttons, the board's touch that picks the target, the
// item spent through the server, and more bought with rubies when none is left.
public class PuzzleItemTests
{
	const string Hud = "UI_Stage/", Purchase = "UI_Popup/_anchor/PurchaseItemPopup", Dialog = "UI_Popup/Dialog/_message \"";

	static PopupManager popups { get { return LobbyUIControl.instance._popupMgr; } }

	// The board takes an item again: play goes on and nothing is left to break or fall.
	static bool Idle() { return Playing() && Settled(); }

	// Taps an item's button on the HUD once the board takes an item.
	static void Choose(GameSession game, string item)
	{
		Assert.True(game.RunUntil(Idle));
		game.Do("tap " + Hud + "_item" + item + "Button");
	}

	// The player's count of an item in the level (the level start's inventory).
	static void Count(GameSession game, int item, int count)
	{
		Dictionary<string, object> items = (Dictionary<string, object>)Answer(game, "RES_V180_LevelStart")["inventoryMap"];
		((Dictionary<string, object>)items[item.ToString()])["nRemainCount"] = count;
	}

	// The hammer chosen on the HUD waits with its popup for the touched piece, which breaks without a
	// turn spent, and the server is told of the one used; with none left the button offers the
	// server's goods for it, and one bought with rubies is counted on the HUD.
	[Fact]
	public void TheHammerBreaksTheTouchedPieceAndOneIsBoughtWhenNoneIsLeft()
	{
		using (GameSession game = Play(3, g => Count(g, 5, 1)))
		{
			OutOfReach();
			Choose(game, "Hammer");
			Assert.True(game.RunUntil(() => popups.isHammerPopupShown));
			BaseHold cell = stage.CollectJewels().First().basehold;
			Jewel piece = cell.jewel;
			game.Do("touch " + At(cell));
			Assert.True(game.RunUntil(() => cell.jewel != piece && Idle()));
			Assert.Equal(5u, Sent<REQ_V250_UseItem>(game).itemId);
			Assert.True(game.Shows(Hud + "_itemHammerCount \"0\""));
			Assert.False(popups.isHammerPopupShown);
			Assert.Equal(20, StageControl.instance.turn);

			Choose(game, "Hammer");
			Assert.True(game.RunUntil(() => game.Shows(Purchase + "/_itemSinglePrice \"5\"")));
			Assert.Equal(5, Sent<REQ_V130_GetGameGoodsListByItemType>(game).itemType);
			game.Do("tap " + Purchase + " OnPurchaseItemClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.Shows(Dialog + "You got Hammer x1!")));
			Assert.Equal(501u, Sent<REQ_V130_BuyGameItemGoods>(game).goodsNo);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.Shows(Hud + "_itemHammerCount \"1\"") && !popups.isPurchaseItemPopupShown && Idle()));
			Assert.Equal(20, LPCommon.instance.ruby);
		}
	}

	// The five more moves and the shuffle need no target: they are spent at once, the one adding
	// its turns, the other moving the pieces about with their colours kept.
	[Fact]
	public void MoreMovesAndTheShuffleAreUsedAtOnce()
	{
		using (GameSession game = Play(3))
		{
			Choose(game, "MovePlus");
			Assert.True(game.RunUntil(() => StageControl.instance.turn == 25 && Idle()));
			Assert.True(game.Shows(Hud + "_itemMovePlusCount \"0\""));

			List<Category> before = stage.CollectJewels().Select(j => j.category).ToList();
			Choose(game, "Refresh");
			Assert.True(game.RunUntil(() => game.Shows(Hud + "_itemRefreshCount \"0\"") && Idle()));
			List<Category> after = stage.CollectJewels().Select(j => j.category).ToList();
			Assert.NotEqual(before, after);
			Assert.Equal(before.OrderBy(c => c), after.OrderBy(c => c));
			Assert.Equal(new uint[] { 2, 6 }, game.server.requests.OfType<REQ_V250_UseItem>().Select(r => r.itemId));
		}
	}

	// The wand makes the touched piece a hyper; the glove takes two neighbours in turn and swaps
	// them without a turn, though they match nothing; the bomb trigger waits on its curtain until
	// pushed, and then the board's bombs go off.
	[Fact]
	public void TheWandTheGloveAndTheBombTriggerTakeTheirTargets()
	{
		using (GameSession game = Play(3))
		{
			Jewel piece = stage.CollectJewels().First();
			Choose(game, "Rainbow");
			Assert.True(game.RunUntil(() => popups.isMagicwandPopupShown));
			game.Do("touch " + At(piece.basehold));
			Assert.True(game.RunUntil(() => piece.IsHyper && Idle()));
			Assert.True(game.Shows(Hud + "_itemRainbowCount \"0\""));

			Jewel[] pair = Swap(false);
			BaseHold from = pair[0].basehold, to = pair[1].basehold;
			Choose(game, "MagicSwap");
			Assert.True(game.RunUntil(() => popups.isMagicswapPopupShown));
			game.Do("touch " + At(from), "touch " + At(to));
			Assert.True(game.RunUntil(() => from.jewel == pair[1] && to.jewel == pair[0] && Idle()));
			Assert.Equal(20, StageControl.instance.turn);
			Assert.True(game.Shows(Hud + "_itemMagicSwapCount \"0\""));

			Assert.True(game.RunUntil(Idle));
			Jewel[] bombs = stage.CollectJewels().Where(j => !j.IsHyper).Take(2).ToArray();
			foreach (Jewel bomb in bombs) bomb.EquipBomb(5);
			Choose(game, "BombTrigger");
			Assert.True(game.RunUntil(() => popups.isBombTriggerPopupShown));
			game.Do("wait 1");
			Assert.True(game.Shows(Hud + "_itemBombTriggerCount \"1\"") && bombs.All(j => j.hasBomb));
			game.Do("tap " + Hud + "_bombTriggerCurtain/_triggerButton");
			Assert.True(game.RunUntil(() => game.Shows(Hud + "_itemBombTriggerCount \"0\"") && Idle()));
			Assert.DoesNotContain(stage.CollectJewels(), j => j.hasBomb);
			Assert.False(game.Shows(Hud + "_bombTriggerCurtain/"));
			Assert.Equal(new uint[] { 7, 12, 13 }, game.server.requests.OfType<REQ_V250_UseItem>().Select(r => r.itemId));
		}
	}

	// An item chosen and then put back with its button is not spent, nor one the server refuses.
	[Fact]
	public void AnItemPutBackOrRefusedIsNotUsedUp()
	{
		using (GameSession game = Play(3))
		{
			OutOfReach();
			Choose(game, "Hammer");
			Assert.True(game.RunUntil(() => popups.isHammerPopupShown));
			game.Do("tap " + Hud + "_itemHammerButton");
			Assert.True(game.RunUntil(() => !popups.isHammerPopupShown && Idle()));
			MakeAMatch(game);
			Assert.Equal(19, StageControl.instance.turn);

			Answer(game, "RES_V250_UseItem")["resultCode"] = (int)TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_ITEM;
			Choose(game, "MovePlus");
			Assert.True(game.RunUntil(() => game.Shows(Dialog + Localization.Get("ERR_NOT_ENOUGH_ITEM"))));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(Idle));
			Assert.Equal(19, StageControl.instance.turn);
			Assert.True(game.Shows(Hud + "_itemHammerCount \"2\""));
			Assert.True(game.Shows(Hud + "_itemMovePlusCount \"1\""));
			Assert.Single(game.server.requests.OfType<REQ_V250_UseItem>());
		}
	}
}
