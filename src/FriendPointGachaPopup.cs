/*
 * Plays the reward reveal after a treasure box is opened. SetInfo resets positions, loads the
 * reward texture into the item and its glow, and looks up the reward info. For hearts, rubies and
 * treasure coins, it raises the result pieces and writes a formatted description. It then picks a
 * title sprite from the reward kind plus a language suffix, plays the animation and sound, and
 * schedules ShowLaterObject after the clip length. Closing resets and unlocks the friend-point
 * popup before closing this one.
 */
using UnityEngine;

public class FriendPointGachaPopup : LPCommonPopup
{
	public GameObject _showLater;

	public UITexture _resultItem;

	public UITexture _resultItem_glow;

	public UILabel _resultCount;

	public Animation _halo;

	public Animation _halo_parent;

	public Transform _result_halo_parent;

	public Transform _result;

	public Transform _oven_particle01;

	public Transform _open_door_particle;

	public UILabel _item_desc;

	public UISprite _resultTitle;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_showLater = null;
		_resultItem = null;
		_resultItem_glow = null;
		_resultCount = null;
		_item_desc = null;
		_halo = null;
		_halo_parent = null;
		_result_halo_parent = null;
		_result = null;
		_oven_particle01 = null;
		_open_door_particle = null;
	}

	public void SetInfo(RES_V120_TreasureBoxOpen info)
	{
		base.gameObject.SetActive(true);
		// Reset on every call, so a non-currency reward shown after a currency one is not left
		// raised.
		_result_halo_parent.localPosition = Vector3.zero;
		_result.localPosition = Vector3.zero;
		_oven_particle01.localPosition = Vector3.zero;
		_open_door_particle.localPosition = Vector3.zero;
		// This is the default description; heart, ruby and treasure coin rewards replace it with
		// the increase text.
		_item_desc.gameObject.SetActive(true);
		_item_desc.text = Localization.Get("lobby_luckybox_result_desc");
		Logger.Log("FriendPointGachaPopup Setinfo,  nRewardType = " + info.nRewardType + ", count = " + info.nRewardAmount);
		string text = string.Empty;
		LPGameData.instance.SetOvenTexture(info.nRewardType, _resultItem);
		LPGameData.instance.SetOvenTexture(info.nRewardType, _resultItem_glow);
		_resultCount.text = $"X{info.nRewardAmount}";
		LPGameData.RewardInfo rewardInfo = LPGameData.instance.GetRewardInfo(info.nRewardType);
		// Unknown rewards stop here, after the texture and count are set, so no animation plays
		// and the title is not updated.
		if (rewardInfo == null)
		{
			Logger.LogError("Unknown reward : " + info.nRewardType);
			return;
		}
		if (LPGameData.instance.isHeart(info.nRewardType))
		{
			// Currency rewards move the result, halo and both particle objects up 111 together.
			_result_halo_parent.localPosition = new Vector3(0f, 111f, 0f);
			_result.localPosition = new Vector3(0f, 111f, 0f);
			_oven_particle01.localPosition = new Vector3(0f, 111f, 0f);
			_open_door_particle.localPosition = new Vector3(0f, 111f, 0f);
			_item_desc.gameObject.SetActive(true);
			// The localized template receives two arguments: the localized reward name and the
			// amount.
			_item_desc.text = string.Format(Localization.Get("lb_oven_increase"), Localization.Get(rewardInfo.strKey), info.nRewardAmount);
			text = "item_text_heart";
		}
		else if (LPGameData.instance.isRuby(info.nRewardType))
		{
			_result_halo_parent.localPosition = new Vector3(0f, 111f, 0f);
			_result.localPosition = new Vector3(0f, 111f, 0f);
			_oven_particle01.localPosition = new Vector3(0f, 111f, 0f);
			_open_door_particle.localPosition = new Vector3(0f, 111f, 0f);
			_item_desc.gameObject.SetActive(true);
			_item_desc.text = string.Format(Localization.Get("lb_oven_increase"), Localization.Get(rewardInfo.strKey), info.nRewardAmount);
			text = "item_text_ruby";
		}
		else if (LPGameData.instance.isTreasureCoin(info.nRewardType))
		{
			_result_halo_parent.localPosition = new Vector3(0f, 111f, 0f);
			_result.localPosition = new Vector3(0f, 111f, 0f);
			_oven_particle01.localPosition = new Vector3(0f, 111f, 0f);
			_open_door_particle.localPosition = new Vector3(0f, 111f, 0f);
			_item_desc.gameObject.SetActive(true);
			_item_desc.text = string.Format(Localization.Get("lb_oven_increase"), Localization.Get(rewardInfo.strKey), info.nRewardAmount);
			text = "item_text_treasurecoin";
		}
		else
		{
			// Other rewards keep the default description and pick the title by itemType. Type 13
			// and undefined types leave the title empty, and undefined types also log an error.
			switch (rewardInfo.itemType)
			{
			case 1:
				text = "item_text_move3";
				break;
			case 2:
				text = "item_text_move5";
				break;
			case 3:
				text = "item_text_rainbow";
				break;
			case 4:
				text = "item_text_mixball";
				break;
			case 5:
				text = "item_text_Hammer";
				break;
			case 6:
				text = "item_text_Refresh";
				break;
			case 7:
				text = "item_text_magicstick";
				break;
			case 12:
				text = "item_text_magicglove";
				break;
			case 13:
				break;
			default:
				Logger.LogError("type = " + info.nRewardType + ", not defined");
				break;
			}
		}
		_resultItem.MakePixelPerfect();
		_resultItem_glow.MakePixelPerfect();
		// The suffix is added only to a non-empty name. Japanese gets _jp and every other language
		// gets _en, so item_text_ruby becomes item_text_ruby_jp or item_text_ruby_en.
		if (text != string.Empty)
		{
			if (LPLocalization.LPLanguage == SystemLanguage.Japanese)
			{
				text += "_jp";
			}
			else
			{
				text += "_en";
			}
		}
		_resultTitle.spriteName = text;
		_resultTitle.MakePixelPerfect();
		// The halo starts at zero scale in x and y before the animation plays.
		_halo_parent.transform.localScale = new Vector3(0f, 0f, 1f);
		_showLater.SetActive(false);
		GetComponent<Animation>().Play();
		Speaker.instance.Play(SoundTags.IG_FX_WIN_GIFT);
		// Invoke finds the method by its name string, and the delay is the length of the default
		// animation clip.
		Invoke("ShowLaterObject", GetComponent<Animation>().clip.length);
	}

	public void setTest()
	{
		// Replays the animation without any reward data, and also moves the popup to the origin.
		base.transform.localPosition = Vector3.zero;
		_halo_parent.transform.localScale = new Vector3(0f, 0f, 1f);
		base.gameObject.SetActive(true);
		_showLater.SetActive(false);
		GetComponent<Animation>().Play();
		Invoke("ShowLaterObject", GetComponent<Animation>().clip.length);
	}

	private void ShowLaterObject()
	{
		Logger.Log("ShowLaterObject");
	}

	public void OnCloseGachaPopup()
	{
		Logger.Log("OnCloseGachaPopup");
		// The friend-point popup is reset and unlocked before this popup closes and hides itself.
		LobbyUIControl.instance._popupMgr.friendPointPopup.CookieReset();
		LobbyUIControl.instance._popupMgr.friendPointPopup.UnlockButton();
		OnClosePopupButtonClicked();
		base.gameObject.SetActive(false);
	}
}
