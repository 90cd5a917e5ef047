/*
 * RankInfo holds one ranking row, built from a friend ranking record, an event ranking profile, or
 * a placeholder with only a rank. HorizontalRankListItem shows such a row: SetEventRankInfo
 * chooses the nickname form, background sprite and medal or rank number, then DownloadPhoto
 * chooses the picture; EmptyUser fills a slot with no data. Friends' nicknames are partly masked
 * by PrivateString, while the local player's is shown in full.
 */
using UnityEngine;

public class RankInfo
{
	public string _photoUrl = string.Empty;
	public string _mid = string.Empty;
	public string _nick = string.Empty;
	public uint _score = 0;
	public uint _rank = 0;

	/// <summary>
	/// Placeholder row: only the rank is set.
	/// </summary>
	public RankInfo(int rank)
	{
		_photoUrl = string.Empty;
		_mid = string.Empty;
		_nick = string.Empty;
		_score = 0;
		_rank = (uint)rank;
	}

	/// <summary>
	/// Friend records carry no URL or nickname, so a row built from them shows the default picture.
	/// </summary>
	public RankInfo(FRIEND_LEVEL_SCORE_RANKINGINFO info)
	{
		_photoUrl = string.Empty;
		_mid = info.strFriendMid;
		_nick = string.Empty;
		_score = info.nScore;
		_rank = info.nRank;
	}
	public RankInfo(EVENT_LEVEL_SCORE_RANKING_PROFILE info)
	{
		_photoUrl = info.strPictureUrl;
		_mid = info.strMid;
		_nick = info.strNick;
		_score = info.nScore;
		_rank = info.nRank;
	}
}

public class HorizontalRankListItem : LPUIListItem
{
	/// <summary>
	/// Bundled pictures chosen by URL suffix; the lookup uses them only when there are exactly
	/// five.
	/// </summary>
	public Texture2D[] _virtualImage;
	public UITexture _photo;
	public Texture2D _defaultTexture;
	public UISysFontLabel _nick;
	public GameObject _rankbg;
	public UILabel _rank;
	public UISprite _medal;
	public UILabel _score;
	public UISprite _bg;

	//	기본 랭킹이라면 이 점수와 비교하면서 갱신함
	private uint score;
	private string _photoUrl = string.Empty;
	private string _mid = string.Empty;

	void OnDestroy()
	{
		_virtualImage = null;
		_nick = null;
		_photo = null;
		_mid = null;
		_rankbg = null;
		_rank = null;
		_medal = null;
		_score = null;
		_bg = null;
	}
	
	/// <summary>
	/// Longer than three characters keeps the first three and masks the rest, so "abcdef" becomes
	/// "abc***"; one to three characters masks only the last, so "ab" becomes "a*"; an empty name
	/// comes back unchanged.
	/// </summary>
	private string PrivateString(string nickname)
	{
		char[] nicknameToChar = nickname.ToCharArray();
		
		//	3글자
		if (nicknameToChar.Length > 3)
		{
			for (int i = 3; i < nicknameToChar.Length; ++i)
			{
				nicknameToChar[i] = '*';
			}
		}
		else if (nicknameToChar.Length > 0)
		{
			//	3글자 미만 가림
			nicknameToChar[nicknameToChar.Length - 1] = '*';
		}
		
		string privateString = new string(nicknameToChar);
		
		return privateString;
	}
	
	/// <summary>
	/// Three cases: the local player by mid, shown with full nickname and the "me" background;
	/// another mid, with masked nickname; or an empty mid, with no nickname or picture.
	/// </summary>
	public void SetEventRankInfo(RankInfo info)
	{
		//	이벤트 랭크 리스트 정보 || 유저 프로필 상세정보
		_photoUrl = string.Empty;
		_mid = string.Empty;
		
		if (LPCommon.instance.isMIDMine(info._mid))
		{
			//	이벤트 랭크 리스트에 다른 친구들이 없을 수 있으니 MID 로 체크
			if (!string.IsNullOrEmpty(info._nick))
			{
				LPCommon.EllipsisLabel(ref _nick, info._nick, 80);
			}
			else
			{
				_nick.text = string.Empty;
			}
			
			// Moves the label left by half its text width, so a width of 60 gives x = -30.
			Vector3 pos = _nick.transform.localPosition;
			pos.x = -_nick.textWidth * 0.5f;
			_nick.transform.localPosition = pos;
			
			_photoUrl = info._photoUrl;
			_mid = info._mid;
			
			_bg.spriteName = "level_start_rank_info_me";
		}
		else if (!string.IsNullOrEmpty(info._mid))
		{
			Logger.Log("*************  friend nick = " + info._nick + ", _photoUrl = " + info._photoUrl + ", _mid = " + info._mid);
			//	친구라면...
			if (!string.IsNullOrEmpty(info._nick))
			{
				string privateString = PrivateString(info._nick);
				LPCommon.EllipsisLabel(ref _nick, privateString.ToString(), 80);
			}
			else
			{
				_nick.text = string.Empty;
			}
			
			Vector3 pos = _nick.transform.localPosition;
			pos.x = -_nick.textWidth * 0.5f;
			_nick.transform.localPosition = pos;
			
			_photoUrl = info._photoUrl;
			_mid = info._mid;
			
			_bg.spriteName = "level_start_rank_info_other";
		}
		else
		{
			Logger.Log("" + info._mid + "  Mid is not exist");
			_nick.text = string.Empty;
			_photoUrl = string.Empty;
			_mid = info._mid;
			
			_bg.spriteName = "level_start_rank_info_other";
		}
		
		score = info._score;
		_score.text = info._score.ToString("N0");
		
		// Ranks below 4 swap the number for a medal sprite, for example rank 2 gives "medal_2".
		if (info._rank < 4)
		{
			_rankbg.SetActive(false);
			_medal.gameObject.SetActive(true);
			_medal.spriteName = "medal_" + info._rank.ToString();
		}
		else
		{
			_rankbg.SetActive(true);
			_rank.text = info._rank.ToString();
			_medal.gameObject.SetActive(false);
		}
		
		DownloadPhoto();
	}

	/// <summary>
	/// Shows only the rank number and clears score and nickname, with the default picture.
	/// </summary>
	public void EmptyUser(int rank)
	{
		//	컨테이너에만 들어가고 얻어온 값이 없음
		_medal.gameObject.SetActive(false);
		_rankbg.SetActive(true);
		_rank.text = rank.ToString();
		_score.text = string.Empty;
		_nick.text = string.Empty;

		SetDefaultTexture();
	}
	
	/// <summary>
	/// A URL ending in one of five known file names uses the matching bundled picture, and if the
	/// array is not exactly five the current texture stays as it is. Any other URL shows the
	/// default first and then downloads; an empty URL shows only the default.
	/// </summary>
	public void DownloadPhoto()
	{
		if (!string.IsNullOrEmpty(_photoUrl))
		{
			if (_photoUrl.EndsWith("brown.png"))
			{
				if (_virtualImage != null && _virtualImage.Length == 5)
					_photo.mainTexture = _virtualImage[0];
			}
			else if (_photoUrl.EndsWith("cony.png"))
			{
				if (_virtualImage != null && _virtualImage.Length == 5)
					_photo.mainTexture = _virtualImage[1];
			}
			else if (_photoUrl.EndsWith("james.png"))
			{
				if (_virtualImage != null && _virtualImage.Length == 5)
					_photo.mainTexture = _virtualImage[2];
			}
			else if (_photoUrl.EndsWith("moon.png"))
			{
				if (_virtualImage != null && _virtualImage.Length == 5)
					_photo.mainTexture = _virtualImage[3];
			}
			else if (_photoUrl.EndsWith("sally.png"))
			{
				if (_virtualImage != null && _virtualImage.Length == 5)
					_photo.mainTexture = _virtualImage[4];
			}
			else
			{
				SetDefaultTexture();
				DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
			}
		}
		else
		{
			SetDefaultTexture();
		}
	}

	/// <summary>
	/// With no default texture assigned, the current picture is kept.
	/// </summary>
	private void SetDefaultTexture()
	{
		if (_defaultTexture)
		{
			_photo.mainTexture = _defaultTexture;
		}
	}
}
