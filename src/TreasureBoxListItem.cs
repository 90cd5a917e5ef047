/*
 * Shows one box type with its count. The type setter picks the icon, label and aura. The remain
 * setter shows the count and toggles the open marker. The receive button sends a request to use
 * one box, with the item id taken from the popup.
 */
using UnityEngine;

public class TreasureBoxListItem : LPUIListItem
{
	[SerializeField] private TreasureBoxPopup _popup;
	
	[SerializeField] private UISprite _spriteAura;
	[SerializeField] private UISprite _boxIcon;

	[SerializeField] private UILabel _labelCategory;
	[SerializeField] private UILabel _labelRemainCount;
	
	[SerializeField] private GameObject _goOpen;
	
	private int _type;
	public int type
	{
		get
		{
			return _type;
		}
		set
		{
			// Values are clamped to 0–5. A value of 5 falls to the default case, which shows the
			// same wood box as 4, and -1 becomes 0 (gold).
			_type = Mathf.Clamp(value, 0, 5);
			
			switch(_type)
			{
				case 0:
					_boxIcon.spriteName = "TreasureIsland_Gold_000";
					_labelCategory.text = Localization.Get("lb_Treasurebox_gold_2");
					_spriteAura.gameObject.SetActive(true);
					// Only gold turns on the aura, tinted yellow.
					_spriteAura.color = new Color32(0xff, 0xf6, 0x60, 0xff);
					break;
				case 1:
					_boxIcon.spriteName = "TreasureIsland_Silver_000";
					_labelCategory.text = Localization.Get("lb_Treasurebox_silver_2");
					_spriteAura.gameObject.SetActive(false);
					break;
				case 2:
					_boxIcon.spriteName = "TreasureIsland_Bronze_000";
					_labelCategory.text = Localization.Get("lb_Treasurebox_bronze_2");
					_spriteAura.gameObject.SetActive(false);
					break;
				case 3:
					_boxIcon.spriteName = "TreasureIsland_Stone_000";
					_labelCategory.text = Localization.Get("lb_Treasurebox_stone_2");
					_spriteAura.gameObject.SetActive(false);
					break;
				case 4:
					_boxIcon.spriteName = "TreasureIsland_Wood_000";
					_labelCategory.text = Localization.Get("lb_Treasurebox_wood_2");
					_spriteAura.gameObject.SetActive(false);
					break;
				default:
					_boxIcon.spriteName = "TreasureIsland_Wood_000";
					_labelCategory.text = Localization.Get("lb_Treasurebox_wood_2");
					_spriteAura.gameObject.SetActive(false);
					break;
			}
			_boxIcon.MakePixelPerfect();
		}
	}
	
	private int _remain;
	public int remain
	{
		get
		{
			return _remain;
		}
		set
		{
			// Negative counts become 0, and the open marker shows only when the count is above
			// zero.
			_remain = Mathf.Max(value, 0);
			isOpen = (_remain > 0);
			
			_labelRemainCount.text = string.Format("x{0}", _remain);
		}
	}
	
	private bool _isOpen;
	public bool isOpen
	{
		get
		{
			return _isOpen;
		}
		set
		{
			_isOpen = value;
			_goOpen.SetActive(_isOpen);
		}
	}

	private void OnDestroy()
	{
		_popup = null;
		_boxIcon = null;
		
		_labelCategory = null;
		_labelRemainCount = null;
		
		_goOpen = null;
		_spriteAura = null;
	}
	
	public void SetInfo(int boxType, int remainCount, TreasureBoxPopup popup)
	{
		_popup = popup;
		type = boxType;
		remain = remainCount;
	}
	
	public void OnReceiveButtonClicked()
	{
		Logger.Log("OnReceiveButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// The sound plays, but the click is otherwise ignored while another request is waiting for
		// its reply.
		if(NetworkController.isWaitingForResponse)
		{
			return;
		}
		
		if(remain == 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_treasurebox_nothave"));
		}
		else
		{
			LobbyUIControl.instance.SetEnableInput(false);
			
			REQ_V250_UseItem req = new REQ_V250_UseItem();
			// The popup is asked for the item id using a one-based type (type + 1), and exactly
			// one box is used.
			req.itemId = (uint)_popup.GetItemID(type + 1);
			req.count = 1;
			NetworkController.instance.HttpAsyncCall(req, false, false);
		}
	}
}
