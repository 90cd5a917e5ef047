/*
 * Shows one minimon's details in a lobby popup, either on a player's profile (panel _goA with
 * photo, level, medals and heart button) or from a minimon list (panel _goB with equip and
 * production controls). Every SetInfo overload first calls Init to clear flags, badges and
 * textures, then switches on one panel and fills it through a SetMinimonInfo overload, and the
 * profile path also loads the owner's photo. For an owned minimon with a production timer, Update
 * refreshes the countdown about once a second through UpdateProductTime. The product button sends
 * a production request, and its response refills the popup and plays a reward animation. The
 * button handlers choose list, detail, equip or unequip actions from the _isMine, _isGot,
 * _isEquiped and _isSuper flags set while filling.
 */
using System;
using System.Collections;
using UnityEngine;

public class MinimonDetailPopup : LPCommonPopup
{
	/// <summary>
	/// Member id of the profile owner whose photo is shown. It is set only when SetPhoto finds that
	/// owner, and it is sent by the heart mail and the detail request.
	/// </summary>
	public string _mid = string.Empty;

	/// <summary>
	/// URL of the photo being downloaded into _photo. SetDefaultTexture cancels the download for
	/// this URL before clearing it, so it must stay in step with the running download.
	/// </summary>
	public string _url = string.Empty;

	[SerializeField]
	private GameObject _goA;

	[SerializeField]
	private GameObject _goB;

	[SerializeField]
	private GameObject _goProgress;

	[SerializeField]
	private UISysFontLabel _labelName;

	[SerializeField]
	private UISprite _starsA;

	[SerializeField]
	private UISprite _starsB;

	[SerializeField]
	private UITexture[] _lstSpriteMinimon;

	[SerializeField]
	private GameObject[] _lstLimited;

	[SerializeField]
	private GameObject[] _lstNew;

	[SerializeField]
	private GameObject[] _lstMax;

	[SerializeField]
	private GameObject[] _lstExpired;

	[SerializeField]
	private GameObject[] _lstCount;

	[SerializeField]
	private UILabel[] _lstLabelCount;

	[SerializeField]
	private UILabel[] _lstLabelDesc;

	[SerializeField]
	private UITexture _photo;

	[SerializeField]
	private UILabel _labelLevel;

	[SerializeField]
	private UILabel _labelMedal;

	[SerializeField]
	private UILabel[] _lstLabelButton;

	[SerializeField]
	private Texture2D _defaultTexture;

	[SerializeField]
	private UIProgressBar _progress;

	[SerializeField]
	private UITexture _spriteProduct;

	[SerializeField]
	private UISprite _spriteProgress;

	[SerializeField]
	private UILabel _labelTime;

	[SerializeField]
	private UIButton _btnSend;

	[SerializeField]
	private UISprite _imageSend;

	[SerializeField]
	private GameObject _touch;

	[SerializeField]
	private GameObject _light;

	[SerializeField]
	private SineScaler _scaleProduct;

	[SerializeField]
	private Animation _animProductEffect;

	[SerializeField]
	private UITexture _spriteProductEffect;

	[SerializeField]
	private UILabel _labelProductEffect;

	[SerializeField]
	private UILabel _labelMinimonName;

	/// <summary>
	/// Production duration, in the same unit as LPCommon.instance.curTime. UpdateProductTime reads
	/// that unit as milliseconds. Zero means no production, which stops Update from ticking and
	/// blocks the product button.
	/// </summary>
	private double _productTime;

	private double _lastProductTime;

	/// <summary>
	/// Update adds frame time to _clock and refreshes once it passes _period. Subtracting _period
	/// keeps the leftover, so 0.6 + 0.6 = 1.2 triggers a refresh and carries 0.2 into the next
	/// second.
	/// </summary>
	private float _period = 1f;

	private float _clock;

	private int _minimonId;

	/// <summary>
	/// Reward kind of the production skill. The value 2 selects the heart bar sprite, the
	/// five-heart cap check and an empty amount label, and any other value is treated as coin.
	/// </summary>
	private int _productIndex;

	private bool _isMine;

	private bool _isGot;

	private bool _isEquiped;

	private bool _isSuper;

	/// <summary>
	/// Drops every serialized reference, then runs the base popup teardown.
	/// </summary>
	private void OnDestroy()
	{
		_goA = null;
		_goB = null;
		_labelName = null;
		_starsA = null;
		_starsB = null;
		_lstSpriteMinimon = null;
		_lstLimited = null;
		_lstNew = null;
		_lstMax = null;
		_lstExpired = null;
		_lstLabelCount = null;
		_lstLabelDesc = null;
		_photo = null;
		_labelLevel = null;
		_labelMedal = null;
		_lstLabelButton = null;
		_progress = null;
		_spriteProduct = null;
		_spriteProgress = null;
		_labelTime = null;
		_btnSend = null;
		_imageSend = null;
		_touch = null;
		_light = null;
		_scaleProduct = null;
		_animProductEffect = null;
		_spriteProductEffect = null;
		_labelProductEffect = null;
		_labelMinimonName = null;
		base.OnDestroy();
	}

	/// <summary>
	/// isClip true cuts the name with an ellipsis to 450 width through LPCommon, and false only
	/// validates the string. The label is then placed so its text is centred on the parent: width
	/// 300 and height 40 give position (-150, 20).
	/// </summary>
	private void SetName(string name, bool isClip)
	{
		if (isClip)
		{
			LPCommon.EllipsisLabel(ref _labelName, name, 450);
		}
		else
		{
			name = LPCommon.GetValidString(name);
			_labelName.Text = name;
			_labelName.TextUpdate();
		}
		// Refreshes the label in both branches so textWidth and textHeight describe the final text
		// before they are used for placement.
		_labelName.TextUpdate();
		Vector3 localPosition = _labelName.transform.localPosition;
		localPosition.x = (0f - _labelName.textWidth) / 2f;
		localPosition.y = _labelName.textHeight / 2f;
		_labelName.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Resets the popup to a blank, closed state before any fill. It hides both panels, production,
	/// badges and counts, and clears names and stars.
	/// </summary>
	public void Init()
	{
		_minimonId = 0;
		_productIndex = 0;
		_productTime = 0.0;
		_lastProductTime = 0.0;
		_isMine = false;
		_isGot = false;
		_isEquiped = false;
		_isSuper = false;
		_goA.SetActive(false);
		_goB.SetActive(false);
		_goProgress.SetActive(false);
		_animProductEffect.gameObject.SetActive(false);
		_scaleProduct.Stop();
		_starsA.spriteName = string.Empty;
		_starsB.spriteName = string.Empty;
		GameObject[] lstLimited = _lstLimited;
		foreach (GameObject gameObject in lstLimited)
		{
			gameObject.SetActive(false);
		}
		GameObject[] lstNew = _lstNew;
		foreach (GameObject gameObject2 in lstNew)
		{
			gameObject2.SetActive(false);
		}
		GameObject[] lstMax = _lstMax;
		foreach (GameObject gameObject3 in lstMax)
		{
			gameObject3.SetActive(false);
		}
		GameObject[] lstExpired = _lstExpired;
		foreach (GameObject gameObject4 in lstExpired)
		{
			gameObject4.SetActive(false);
		}
		UITexture[] lstSpriteMinimon = _lstSpriteMinimon;
		foreach (UITexture uITexture in lstSpriteMinimon)
		{
			// Minimon textures start as a dark, see-through silhouette (black, alpha 0.27). The
			// fill methods brighten them to white only for owned minimons or another player's
			// shown minimon.
			uITexture.color = new Color(0f, 0f, 0f, 0.27f);
			uITexture.mainTexture = null;
		}
		UILabel[] lstLabelDesc = _lstLabelDesc;
		foreach (UILabel uILabel in lstLabelDesc)
		{
			uILabel.text = string.Empty;
		}
		GameObject[] lstCount = _lstCount;
		foreach (GameObject gameObject5 in lstCount)
		{
			gameObject5.SetActive(false);
		}
		_labelName.text = string.Empty;
		_labelMinimonName.text = string.Empty;
		// Also cancels any photo download and puts back the default photo.
		SetDefaultTexture();
	}

	/// <summary>
	/// A pending download for _url is cancelled before the fields are cleared, so a late download
	/// does not land on a reused popup.
	/// </summary>
	public void SetDefaultTexture()
	{
		if (!string.IsNullOrEmpty(_url) && DownLoadUrl.instance != null)
		{
			DownLoadUrl.instance.CancelDownload(_url, _photo);
		}
		_mid = string.Empty;
		_url = string.Empty;
		if ((bool)_photo)
		{
			Texture mainTexture = _photo.mainTexture;
			// Only an unnamed texture is destroyed, so named textures such as a serialized asset
			// are left alone when the photo is swapped back.
			if ((bool)mainTexture && mainTexture.name.Length == 0)
			{
				UnityEngine.Object.Destroy(mainTexture);
			}
			if ((bool)_defaultTexture)
			{
				_photo.mainTexture = _defaultTexture;
			}
		}
	}

	/// <summary>
	/// Depends on _isMine being set first. Your own photo and nickname come from the user profile,
	/// and anyone else's come from the friends dictionary. An unknown friend mid leaves _mid and
	/// _url empty, so only the error is logged and the default photo stays.
	/// </summary>
	public void SetPhoto(string mid)
	{
		Logger.Log("MinimonDetailPopup SetPhoto : " + mid);
		if (_isMine)
		{
			_mid = mid;
			_url = LPCommon.instance.user._profile._photo;
			SetName(LPCommon.instance.user._profile._nick, true);
		}
		else
		{
			LPUser value = null;
			if (LPGameData.instance._dicFriendsInfo.TryGetValue(mid, out value))
			{
				_mid = mid;
				_url = value._photo;
				SetName(value._nick, true);
			}
		}
		if (!string.IsNullOrEmpty(_url))
		{
			DownLoadUrl.instance.Download(_photo, _url, _mid);
		}
		else
		{
			Logger.LogError("MinimonDetailPopup SetPhoto : URL is null");
		}
	}

	/// <summary>
	/// Profile fill followed by heart-button state: a heart already sent disables the button and
	/// swaps in the sent icon.
	/// </summary>
	public void SetInfo(RES_V230_LobbyProfileDetailInfo info)
	{
		Logger.Log("SetInfo : RES_V230_LobbyProfileDetailInfo" + info.heartSent);
		SetInfo(info.profileInfo);
		_btnSend.isEnabled = !info.heartSent;
		_imageSend.spriteName = ((!info.heartSent) ? "icon_HeartSend" : "icon_HeartSent");
	}

	/// <summary>
	/// Profile path. _isMine is computed before SetMinimonInfo and SetPhoto because both branch on
	/// it. Your own profile hides the heart button, and another player's profile shows it and
	/// brightens the minimon textures at once.
	/// </summary>
	public void SetInfo(LOBBY_PROFILE_USER_INFO info)
	{
		Init();
		_goA.SetActive(true);
		_labelLevel.text = info.level.ToString();
		_labelMedal.text = info.goldMedalCount.ToString();
		_isMine = LPCommon.instance.isMIDMine(info.mid);
		if (_isMine)
		{
			_btnSend.gameObject.SetActive(false);
		}
		else
		{
			UITexture[] lstSpriteMinimon = _lstSpriteMinimon;
			foreach (UITexture uITexture in lstSpriteMinimon)
			{
				uITexture.color = new Color(1f, 1f, 1f, 1f);
			}
			_btnSend.gameObject.SetActive(true);
		}
		SetMinimonInfo(info.minimonInfo);
		SetPhoto(info.mid);
	}

	/// <summary>
	/// Fills panel B from a catalog entry with no ownership data, so _isMine is forced false and
	/// button B only closes the popup.
	/// </summary>
	public void SetInfo(LPGameData.MinimonInfo info)
	{
		Init();
		_goB.SetActive(true);
		_isMine = false;
		SetMinimonInfo(info);
	}

	/// <summary>
	/// Fills panel B from the local minimon dictionary by id, including ownership and production
	/// state. It is also used to refresh after a production response.
	/// </summary>
	public void SetInfo(int index)
	{
		Init();
		_goB.SetActive(true);
		SetMinimonInfo(index);
	}

	/// <summary>
	/// Grades 1 to 5 pick a star sprite for both panels, and any other grade keeps the empty sprite
	/// name set by Init.
	/// </summary>
	private void SetGrade(int grade)
	{
		switch (grade)
		{
		case 1:
			_starsA.spriteName = "Minimon_GradeStar";
			_starsA.MakePixelPerfect();
			_starsB.spriteName = "Minimon_GradeStar";
			_starsB.MakePixelPerfect();
			break;
		case 2:
			_starsA.spriteName = "Minimon_GradeStar_2";
			_starsA.MakePixelPerfect();
			_starsB.spriteName = "Minimon_GradeStar_2";
			_starsB.MakePixelPerfect();
			break;
		case 3:
			_starsA.spriteName = "Minimon_GradeStar_3";
			_starsA.MakePixelPerfect();
			_starsB.spriteName = "Minimon_GradeStar_3";
			_starsB.MakePixelPerfect();
			break;
		case 4:
			_starsA.spriteName = "Minimon_GradeStar_4";
			_starsA.MakePixelPerfect();
			_starsB.spriteName = "Minimon_GradeStar_4";
			_starsB.MakePixelPerfect();
			break;
		case 5:
			_starsA.spriteName = "Minimon_GradeStar_5";
			_starsA.MakePixelPerfect();
			_starsB.spriteName = "Minimon_GradeStar_5";
			_starsB.MakePixelPerfect();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// For your own profile, delegates to the id overload so local ownership and production data
	/// are used, and button A becomes "change minimon". For another player, catalog data supplies
	/// looks and descriptions, while the stack count comes from the profile.
	/// </summary>
	public void SetMinimonInfo(LOBBY_PROFILE_MINIMON_INFO info)
	{
		if (_isMine)
		{
			SetMinimonInfo(info.id);
			_lstLabelButton[0].text = Localization.Get("lobby_minimon_change_minimon");
		}
		else
		{
			LPGameData.MinimonInfo value = null;
			if (LPGameData.instance._dicMinimonInfo.TryGetValue(info.id, out value))
			{
				_minimonId = value.id;
				_isSuper = value.isSuper > 0;
				SetGrade(value.grade);
				if (info.stackCount > 0)
				{
					GameObject[] lstCount = _lstCount;
					foreach (GameObject gameObject in lstCount)
					{
						gameObject.SetActive(true);
					}
					string text = info.stackCount.ToString();
					UILabel[] lstLabelCount = _lstLabelCount;
					foreach (UILabel uILabel in lstLabelCount)
					{
						uILabel.text = text;
					}
				}
				GameObject[] lstLimited = _lstLimited;
				foreach (GameObject gameObject2 in lstLimited)
				{
					// Limited and New are exclusive here: the New badge shows only when isLimited
					// is 0. Expired badges are never turned on in this path.
					gameObject2.SetActive(value.isLimited > 0);
				}
				GameObject[] lstNew = _lstNew;
				foreach (GameObject gameObject3 in lstNew)
				{
					gameObject3.SetActive(value.isLimited == 0 && value.isNew > 0);
				}
				_lstSpriteMinimon[0].mainTexture = LPGameData.instance.GetMinimonTexture(value.prefabName + "_Normal");
				_lstSpriteMinimon[0].MakePixelPerfect();
				_lstSpriteMinimon[1].mainTexture = LPGameData.instance.GetMinimonTexture(value.prefabName + "_Normal");
				_lstSpriteMinimon[1].MakePixelPerfect();
				_labelMinimonName.text = value.GetName();
				string text2 = string.Empty;
				string bonusDesc = value.GetBonusDesc();
				string firstSkillDesc = value.GetFirstSkillDesc(LPGameData.MinimonDescType.Normal);
				text2 = string.Format("{0}\n{1}", bonusDesc, firstSkillDesc);
				UILabel[] lstLabelDesc = _lstLabelDesc;
				foreach (UILabel uILabel2 in lstLabelDesc)
				{
					uILabel2.text = text2;
				}
			}
			else
			{
				Logger.LogError("MinimonDetailPopup SetMinimonInfo : Can't find minimon " + info.id);
			}
			// Set even when the lookup fails, so the "see minimon" button still leads to the
			// detail request.
			_lstLabelButton[0].text = Localization.Get("lobby_minimon_see_minimon");
		}
	}

	/// <summary>
	/// Looks up the id in the local minimon dictionary and logs an error if it is missing, leaving
	/// the blank Init state.
	/// </summary>
	public void SetMinimonInfo(int index)
	{
		Logger.Log("SetMinimonInfo : " + index);
		LPGameData.MinimonInfo value = null;
		if (LPGameData.instance._dicMinimonInfo.TryGetValue(index, out value))
		{
			_minimonId = value.id;
			_isSuper = value.isSuper > 0;
			SetName(Localization.Get(value.name), false);
			SetGrade(value.grade);
			if (value.stackCount > 0)
			{
				GameObject[] lstCount = _lstCount;
				foreach (GameObject gameObject in lstCount)
				{
					gameObject.SetActive(true);
				}
				string text = value.stackCount.ToString();
				UILabel[] lstLabelCount = _lstLabelCount;
				foreach (UILabel uILabel in lstLabelCount)
				{
					uILabel.text = text;
				}
			}
			// A limited minimon shows the Limited badge, plus Expired when it can no longer be
			// obtained. New is shown only for a minimon that is not limited.
			if (value.isLimited > 0)
			{
				GameObject[] lstLimited = _lstLimited;
				foreach (GameObject gameObject2 in lstLimited)
				{
					gameObject2.SetActive(true);
				}
				GameObject[] lstExpired = _lstExpired;
				foreach (GameObject gameObject3 in lstExpired)
				{
					gameObject3.SetActive(!value.bCanGet);
				}
			}
			else if (value.isNew > 0)
			{
				GameObject[] lstNew = _lstNew;
				foreach (GameObject gameObject4 in lstNew)
				{
					gameObject4.SetActive(true);
				}
			}
			// Only owned minimons lose the dark silhouette set by Init.
			if (value.bGet)
			{
				_lstSpriteMinimon[0].color = new Color(1f, 1f, 1f, 1f);
				_lstSpriteMinimon[1].color = new Color(1f, 1f, 1f, 1f);
			}
			_lstSpriteMinimon[0].mainTexture = LPGameData.instance.GetMinimonTexture(value.prefabName + "_Normal");
			_lstSpriteMinimon[0].MakePixelPerfect();
			_lstSpriteMinimon[1].mainTexture = LPGameData.instance.GetMinimonTexture(value.prefabName + "_Normal");
			_lstSpriteMinimon[1].MakePixelPerfect();
			_labelMinimonName.text = value.GetName();
			string text2 = string.Empty;
			string bonusDesc = value.GetBonusDesc();
			string firstSkillDesc = value.GetFirstSkillDesc(LPGameData.MinimonDescType.Normal);
			text2 = string.Format("{0}\n{1}", bonusDesc, firstSkillDesc);
			UILabel[] lstLabelDesc = _lstLabelDesc;
			foreach (UILabel uILabel2 in lstLabelDesc)
			{
				uILabel2.text = text2;
			}
			_isGot = value.bGet;
			_isEquiped = value.bEquip;
			// Production values are copied only for owned minimons, and the timer UI appears only
			// when productTime is positive. Unowned entries zero them so Update and the product
			// button stay idle.
			if (_isGot)
			{
				_productIndex = value.productIndex;
				_productTime = value.productTime;
				_lastProductTime = value.lastProductTime;
				if (_productTime > 0.0)
				{
					SetProgress(_productIndex);
					UpdateProductTime();
				}
				// Button B reads unequip when equipped, equip when owned, and OK (close) when not
				// owned, matching OnButtonClickedB.
				_lstLabelButton[1].text = ((!_isEquiped) ? Localization.Get("lobby_minimon_equip") : Localization.Get("lobby_minimon_unequip"));
			}
			else
			{
				_productIndex = 0;
				_productTime = 0.0;
				_lastProductTime = 0.0;
				_lstLabelButton[1].text = Localization.Get("lobby_ok");
			}
		}
		else
		{
			Logger.LogError("MinimonDetailPopup SetMinimonInfo : Can't find minimon " + index);
		}
	}

	/// <summary>
	/// The bar sprite is chosen by the argument (2 is heart, else coin), while the reward icon
	/// comes from _productIndex. The icon is drawn at half scale.
	/// </summary>
	public void SetProgress(int index)
	{
		_progress.gameObject.SetActive(true);
		LPGameData.instance.SetRewardTexture(_productIndex, _spriteProduct, false);
		if (index == 2)
		{
			_spriteProgress.spriteName = "Minimon_ListBar_Heart";
		}
		else
		{
			_spriteProgress.spriteName = "Minimon_ListBar_Coin";
		}
		_spriteProduct.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
	}

	/// <summary>
	/// Like the id overload, but it always treats the minimon as unowned. There is no production,
	/// _isSuper stays false from Init, the skill text uses the Friend description type, and button
	/// B only closes.
	/// </summary>
	public void SetMinimonInfo(LPGameData.MinimonInfo minimon)
	{
		Logger.Log("SetMinimonInfo : " + minimon.id);
		_minimonId = minimon.id;
		SetName(Localization.Get(minimon.name), false);
		SetGrade(minimon.grade);
		if (minimon.stackCount > 0)
		{
			GameObject[] lstCount = _lstCount;
			foreach (GameObject gameObject in lstCount)
			{
				gameObject.SetActive(true);
			}
			string text = minimon.stackCount.ToString();
			UILabel[] lstLabelCount = _lstLabelCount;
			foreach (UILabel uILabel in lstLabelCount)
			{
				uILabel.text = text;
			}
		}
		if (minimon.isLimited > 0)
		{
			GameObject[] lstLimited = _lstLimited;
			foreach (GameObject gameObject2 in lstLimited)
			{
				gameObject2.SetActive(true);
			}
			GameObject[] lstExpired = _lstExpired;
			foreach (GameObject gameObject3 in lstExpired)
			{
				gameObject3.SetActive(!minimon.bCanGet);
			}
		}
		else if (minimon.isNew > 0)
		{
			GameObject[] lstNew = _lstNew;
			foreach (GameObject gameObject4 in lstNew)
			{
				gameObject4.SetActive(true);
			}
		}
		if (minimon.bGet)
		{
			_lstSpriteMinimon[0].color = new Color(1f, 1f, 1f, 1f);
			_lstSpriteMinimon[1].color = new Color(1f, 1f, 1f, 1f);
		}
		_lstSpriteMinimon[0].mainTexture = LPGameData.instance.GetMinimonTexture(minimon.prefabName + "_Normal");
		_lstSpriteMinimon[0].MakePixelPerfect();
		_lstSpriteMinimon[1].mainTexture = LPGameData.instance.GetMinimonTexture(minimon.prefabName + "_Normal");
		_lstSpriteMinimon[1].MakePixelPerfect();
		_labelMinimonName.text = minimon.GetName();
		string text2 = string.Empty;
		string bonusDesc = minimon.GetBonusDesc();
		string firstSkillDesc = minimon.GetFirstSkillDesc(LPGameData.MinimonDescType.Friend);
		text2 = string.Format("{0}\n{1}", bonusDesc, firstSkillDesc);
		UILabel[] lstLabelDesc = _lstLabelDesc;
		foreach (UILabel uILabel2 in lstLabelDesc)
		{
			uILabel2.text = text2;
		}
		_isGot = false;
		_isEquiped = false;
		_lstLabelButton[1].text = Localization.Get("lobby_ok");
	}

	/// <summary>
	/// elapsed = curTime - _lastProductTime. While elapsed &lt; _productTime the bar shows the
	/// fraction done and the label shows the remaining time. Example: duration 3,600,000 and
	/// elapsed 900,000 give a value of 0.25 and 2,700,000 ms left, shown as 00:45:00.
	/// </summary>
	public void UpdateProductTime()
	{
		_goProgress.SetActive(true);
		LPGameData.instance.SetRewardTexture(_productIndex, _spriteProduct, false);
		_spriteProduct.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		double num = (double)LPCommon.instance.curTime - _lastProductTime;
		if (num < _productTime)
		{
			float num2 = (float)num / (float)_productTime;
			_progress.value = Mathf.Clamp01(num2);
			if (!_labelTime.gameObject.activeSelf)
			{
				_labelTime.gameObject.SetActive(true);
			}
			// The format uses the Hours, Minutes and Seconds parts of the TimeSpan, so whole days
			// are not part of the text.
			TimeSpan timeSpan = TimeSpan.FromMilliseconds(_productTime - num);
			_labelTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			// The activeSelf and isPlaying checks change objects only on a state switch, since
			// this runs every second.
			if (_touch.activeSelf)
			{
				_touch.SetActive(false);
			}
			if (_light.activeSelf)
			{
				_light.SetActive(false);
			}
			if (_scaleProduct.isPlaying)
			{
				_scaleProduct.Stop();
			}
		}
		else
		{
			// Ready state: full bar, time label hidden, touch hint and light shown, and the
			// product icon pulses.
			_progress.value = 1f;
			if (_labelTime.gameObject.activeSelf)
			{
				_labelTime.gameObject.SetActive(false);
			}
			if (!_touch.activeSelf)
			{
				_touch.SetActive(true);
			}
			if (!_light.activeSelf)
			{
				_light.SetActive(true);
			}
			if (!_scaleProduct.isPlaying)
			{
				_scaleProduct.Play();
			}
		}
	}

	/// <summary>
	/// Ticks only while a production duration is set, and calls UpdateProductTime about once per
	/// _period seconds.
	/// </summary>
	public void Update()
	{
		if (_productTime > 0.0)
		{
			_clock += Time.deltaTime;
			if (_clock > _period)
			{
				_clock -= _period;
				UpdateProductTime();
			}
		}
	}

	/// <summary>
	/// Sends the equip request for the minimon last filled in. The response is handled outside this
	/// class.
	/// </summary>
	public void RequeastEquipMinimon()
	{
		REQ_V230_EquipMinimon rEQ_V230_EquipMinimon = new REQ_V230_EquipMinimon();
		rEQ_V230_EquipMinimon.minimonDescId = _minimonId;
		NetworkController.instance.HttpAsyncCall(rEQ_V230_EquipMinimon, false, false, false, false);
	}

	public void RequestUnequipMinimon()
	{
		REQ_V230_UnequipMinimon rEQ_V230_UnequipMinimon = new REQ_V230_UnequipMinimon();
		rEQ_V230_UnequipMinimon.minimonDescId = _minimonId;
		NetworkController.instance.HttpAsyncCall(rEQ_V230_UnequipMinimon, false, false, false, false);
	}

	/// <summary>
	/// Requests the minimon details of the profile owner in _mid.
	/// </summary>
	public void RequestLobbyMinimonDetailInfo()
	{
		REQ_V230_LobbyMinimonDetailInfo rEQ_V230_LobbyMinimonDetailInfo = new REQ_V230_LobbyMinimonDetailInfo();
		rEQ_V230_LobbyMinimonDetailInfo.mid = _mid;
		NetworkController.instance.HttpAsyncCall(rEQ_V230_LobbyMinimonDetailInfo, false, false, false, false);
	}

	/// <summary>
	/// Registers a callback with SetDelegate and then closes the popup. On your own profile the
	/// callback opens the minimon list. For anyone else it disables lobby input and requests that
	/// player's minimon details.
	/// </summary>
	public void OnButtonClickedA()
	{
		if (_isMine)
		{
			SetDelegate(delegate
			{
				LobbyUIControl.instance._popupMgr.ShowMinimonListPopup(null);
			}, false);
			OnClosePopupButtonClicked();
		}
		else
		{
			SetDelegate(delegate
			{
				LobbyUIControl.instance.SetEnableInput(false);
				RequestLobbyMinimonDetailInfo();
			}, false);
			OnClosePopupButtonClicked();
		}
	}

	/// <summary>
	/// Owned: unequips if equipped, equips a non-super minimon, and shows a dialog for a super one.
	/// Not owned: closes the popup.
	/// </summary>
	public void OnButtonClickedB()
	{
		if (_isGot)
		{
			if (_isEquiped)
			{
				RequestUnequipMinimon();
			}
			else if (!_isSuper)
			{
				RequeastEquipMinimon();
			}
			else
			{
				LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_superbrown"), null, null, false);
			}
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}

	/// <summary>
	/// Marks the heart as sent: disables the button and shows the sent icon.
	/// </summary>
	public void OnSentPresentMail()
	{
		_btnSend.isEnabled = false;
		_imageSend.spriteName = "icon_HeartSent";
	}

	/// <summary>
	/// Asks for confirmation, then sends a heart mail (type 1, friend index -1, empty contents) to
	/// _mid and disables lobby input while it is pending.
	/// </summary>
	public void OnButtonClickedSend()
	{
		LPCommonDialog.ShowOkay(Localization.Get("lb_ranking_send_msg_heart"), delegate
		{
			REQ_SendPresentMail rEQ_SendPresentMail = new REQ_SendPresentMail();
			rEQ_SendPresentMail.nUserNo = LPCommon.instance.user._number;
			rEQ_SendPresentMail.nFriendIndex = -1;
			rEQ_SendPresentMail.strFriendMid = _mid;
			rEQ_SendPresentMail.nMailType = 1;
			rEQ_SendPresentMail.strContents = string.Empty;
			Logger.Log("REQ_SendPresentMail reqSendHeart.nMailType = " + rEQ_SendPresentMail.nMailType + " nFriendIndex = " + 0);
			NetworkController.instance.HttpAsyncCall(rEQ_SendPresentMail, false, false, false, false);
			LobbyUIControl.instance.SetEnableInput(false);
		}, null, false);
	}

	/// <summary>
	/// Ignored while a network response is pending. A request goes out only when production is set
	/// and curTime has reached _lastProductTime + _productTime. Heart rewards (index 2) also need
	/// fewer than 5 hearts, or a "hearts already full" dialog is shown.
	/// </summary>
	public void OnButtonClickedProduct()
	{
		if (!NetworkController.isWaitingForResponse)
		{
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			if (_productTime != 0.0 && !((double)LPCommon.instance.curTime < _lastProductTime + _productTime))
			{
				if (_productIndex == 2)
				{
					if (LPCommon.instance.heartCount < 5)
					{
						OnMinimonProduct(_minimonId);
					}
					else
					{
						LPCommonDialog.ShowOkay(Localization.Get("lb_hearts_already_full"), null, null, false);
					}
				}
				else
				{
					OnMinimonProduct(_minimonId);
				}
			}
		}
	}

	public void OnMinimonProduct(int index)
	{
		REQ_V220_MinimonProductionSkillUse rEQ_V220_MinimonProductionSkillUse = new REQ_V220_MinimonProductionSkillUse();
		rEQ_V220_MinimonProductionSkillUse.minimonDescId = index;
		NetworkController.instance.HttpAsyncCall(rEQ_V220_MinimonProductionSkillUse, false, false, false, false);
	}

	/// <summary>
	/// SetInfo runs first because its Init hides the effect object, so showing the effect before
	/// refilling would hide it again. The refill also sets the product texture that the effect
	/// copies.
	/// </summary>
	public void OnMinimonProductionSkillUse(RES_V220_MinimonProductionSkillUse msg)
	{
		SetInfo(msg.minimonDescId);
		ShowProductEffect(msg.rewardAmount);
	}

	/// <summary>
	/// Copies the current product icon at half scale. The "+count" amount appears for every reward
	/// except hearts. The coroutine is stopped and restarted by name so a repeat reward replays
	/// from the start.
	/// </summary>
	public void ShowProductEffect(int count)
	{
		_animProductEffect.gameObject.SetActive(true);
		_spriteProductEffect.mainTexture = _spriteProduct.mainTexture;
		_spriteProductEffect.MakePixelPerfect();
		_spriteProductEffect.transform.localScale = 0.5f * Vector2.one;
		if (_productIndex != 2)
		{
			_labelProductEffect.text = string.Format("+{0}", count);
		}
		else
		{
			_labelProductEffect.text = string.Empty;
		}
		StopCoroutine("_showProductEffect");
		StartCoroutine("_showProductEffect");
	}

	/// <summary>
	/// Waits one frame before measuring widths. With an amount, the icon sits left at -width/4 (the
	/// icon is half scale) and the label sits right at width/2, so a 100-wide icon and a 60-wide
	/// label go to -25 and 30. The object hides again once the clip's length has passed.
	/// </summary>
	private IEnumerator _showProductEffect()
	{
		yield return null;
		if (_labelProductEffect.text != string.Empty)
		{
			_labelProductEffect.AssumeNaturalSize();
			_spriteProductEffect.transform.localPosition = new Vector2((0f - _spriteProductEffect.width) / 4f, 0f);
			_labelProductEffect.transform.localPosition = new Vector2((float)_labelProductEffect.width / 2f, 0f);
		}
		else
		{
			_spriteProductEffect.transform.localPosition = new Vector2(0f, 0f);
		}
		_animProductEffect.Play("minimon_product_once");
		yield return new WaitForSeconds(_animProductEffect["minimon_product_once"].length);
		_animProductEffect.gameObject.SetActive(false);
	}
}
