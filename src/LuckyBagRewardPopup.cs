/*
 * Shows a lucky bag reward popup with one image and one label, filled by one of two SetInfo
 * overloads before it is displayed. The one-argument form looks the reward up in the item table
 * and picks the image and scale from the item's param1. The two-argument form takes the type and
 * text directly. Both buttons play the close sound, then close through the base popup unless a
 * network response is still pending.
 */
using UnityEngine;

public class LuckyBagRewardPopup : LPCommonPopup
{
	[SerializeField] private UITexture	_image;
	[SerializeField] private UILabel 	_label;

	private int luckybagType;

	void OnDestroy()
	{
		_image.mainTexture = null;
		_image = null;
		_label = null;
		base.OnDestroy();
	}


	public void SetInfo(int reward)
	{
		Logger.Log ("reward = " + reward);

		// Passes no delegate to the base popup; the two-argument overload does not do this, so it
		// keeps whatever delegate was set before.
		SetDelegate (null, false);

		LPGameData.ItemInfo	info = LPGameData.instance.GetItemInfo(reward);
		// An unknown reward id leaves the label and image as they were.
		if(info != null)
		{
			Logger.Log ("info.param1 = " + info.param1);
			Logger.Log ("info.strKey = " + info.strKey);
			_label.text = string.Format(Localization.Get("lb_luckybag_luckybaggetpopup2"), Localization.Get(info.strKey));
			luckybagType = info.param1;

			switch(luckybagType)
			{
			case 1:
				_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "ruby_shop_05") as Texture2D;
				_image.transform.localScale = Vector3.one;
				break;
			case 2:
				_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Item_Heart1h_M") as Texture2D;
				_image.transform.localScale = Vector3.one * 1.5f;
				break;
			case 3:
				_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Item_FriendCoin_M") as Texture2D;
				_image.transform.localScale = Vector3.one * 1.5f;
				break;
			// Any other param1 clears the texture but keeps the label text set above.
			default:
				_image.mainTexture = null;	
				break;
			}
			
			_image.MakePixelPerfect();
		}
	}

	public void SetInfo(int type, string desc)
	{
		Logger.Log ("type = " + type + ", desc = " + desc);

		_label.text = desc;

		luckybagType = type;

		// Types 1 to 3 load from the minimon image set and 4 to 6 from the icon set. No scale is
		// set here, so a scale left by an earlier call of the other overload stays.
		switch(luckybagType)
		{
		case 1:
			_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, "m_060_Normal") as Texture2D;
			break;
		case 2:
			_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, "m_059_Normal") as Texture2D;
			break;
		case 3:
			_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, "m_058_Normal") as Texture2D;
			break;
		case 4:
			_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "ruby_shop_05") as Texture2D;
			break;
		case 5:
			_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Heart1h_M") as Texture2D;
			break;
		case 6:
			_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_FriendCoin_M") as Texture2D;
			break;
		default:
			_image.mainTexture = null;	
			break;
		}

		_image.MakePixelPerfect();
	}

	public void OnOkay()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		// While a request is in flight, the sound still plays but the popup stays open.
		if(NetworkController.isWaitingForResponse)
			return;

		OnClosePopupButtonClicked ();
	}

	public void OnClose()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		if(NetworkController.isWaitingForResponse)
			return;
		
		OnClosePopupButtonClicked ();
	}
}
