/*
 * Shows a popup announcing a free in-game item: SetInfo casts an integer to ItemType and picks the
 * character sprite, item sprite and localized text, and the one button closes the popup.
 */
using UnityEngine;

public class FreeEquipmentPopup : LPCommonPopup
{
	[SerializeField]
	UISprite _spriteItem;
	[SerializeField]
	UISprite _spriteCharacter;
	[SerializeField]
	UILabel _labelDesc;
	[SerializeField]
	UIButton _button;

	public void OnDestory()
	{
		_spriteItem = null;
		_spriteCharacter = null;
		_labelDesc = null;
		_button = null;
	}
	public override void Awake()
	{
		base.Awake();

		// Set replaces the button's click list rather than adding to it, so a click only closes
		// the popup.
		EventDelegate.Set(_button.onClick, OnClosePopupButtonClicked);
	}

	public void SetInfo(int type)
	{
		Speaker.instance.Play(SoundTags.IG_FX_SHOW_FREE_EQUIP_POPUP);

		switch ((ItemType)type)
		{
			case ItemType.IT_ADDMOVE:
				_spriteCharacter.spriteName = "Moon_friendsfighting";
				_spriteItem.spriteName = "level_item_01";
				_labelDesc.text = Localization.Get("game_free_item_move");
				break;
			case ItemType.IT_MIXBALL:
				_spriteCharacter.spriteName = "Cony_friendsfighting";
				_spriteItem.spriteName = "level_item_03";
				_labelDesc.text = Localization.Get("game_free_item_mixball");
				break;
			case ItemType.IT_RAINBOW:
				_spriteCharacter.spriteName = "Brown_friendsfighting";
				_spriteItem.spriteName = "level_item_02";
				_labelDesc.text = Localization.Get("game_free_item_rainbow");
				break;
			// Any other value, including integers outside the enum, shows the rainbow case's
			// sprites and text.
			default:
				_spriteCharacter.spriteName = "Brown_friendsfighting";
				_spriteItem.spriteName = "level_item_02";
				_labelDesc.text = Localization.Get("game_free_item_rainbow");
				break;
		}

		// Resizing comes after the sprite names change, so each widget takes its new sprite's
		// size.
		_spriteItem.MakePixelPerfect();
		_spriteCharacter.MakePixelPerfect();
	}
}
