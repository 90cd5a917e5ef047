/*
 * Groups several HorizontalPhoto widgets taken from the lobby's flyweight pool into one stack that
 * can be tapped open into a row. Each fill method first releases the current photos through
 * RemoveAll, then fills _lstPhoto and calls ArrangePosition, which places them overlapped when
 * closed or spread when open, by ArrangeType and side. Opening stores a close action in the static
 * _close, so while one box is open a tap on any box only closes it. The collider grows while open
 * to catch that tap and shrinks back when closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalPhotoBox : MonoBehaviour
{
	/// <summary>
	/// Normal overlaps photos with a small step, Five spreads the first five and tucks the rest,
	/// Seven lays out a fixed row of up to seven.
	/// </summary>
	public enum ArrangeType
	{
		Normal,
		Five,
		Seven
	}
	/// <summary>
	/// Spacing between photos when spread, and the overlap step when stacked.
	/// </summary>
	private const int PHOTO_WIDTH = 55;
	private const int PHOTO_XOFFSET = 8;

	public BoxCollider _colliderPhoto;
	public List<HorizontalPhoto> _lstPhoto;
	/// <summary>
	/// Static, so it is shared by every box and holds the close action of the box that is open.
	/// RemoveAll on the open box clears it.
	/// </summary>
	public static System.Action _close = null;
	public bool _isOpen = false;
	public bool _isLeft = false;
	public ArrangeType _type = ArrangeType.Normal;

	void Start()
	{
	}

	public void OnDestroy()
	{
		RemoveAll();
		_colliderPhoto = null;
	}

	/// <summary>
	/// Each photo is reset before release so a pooled object carries no download or texture into
	/// its next use. Release happens only when the pool exists, but the list is cleared either way,
	/// and an open box also clears the shared _close and shrinks its collider.
	/// </summary>
	public void RemoveAll()
	{
		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
		{
			foreach(HorizontalPhoto photo in _lstPhoto)
			{
				if (photo != null)
				{
					photo.SetDefaultTexture();
					NewLobbyControl.instance.flyweights.Release(photo.gameObject);
				}
			}
		}
		_lstPhoto.Clear();
		if (_isOpen)
		{
			_close = null;
			_isOpen = false;
			if (_colliderPhoto != null)
				_colliderPhoto.size = new Vector3(65f, 65f, 1f);
		}
	}

	/// <summary>
	/// With isShown false the box stays empty. The single photo is placed at zero with depth 300
	/// without ArrangePosition, and the collider is turned off in both cases.
	/// </summary>
	public void ShowMyPhoto(bool isShown = false)
	{		
		RemoveAll();
		_type = ArrangeType.Normal;
		_isOpen = false;

		if (isShown)
		{
			GameObject newPhoto = (GameObject) NewLobbyControl.instance.flyweights.Acquire(5);
			newPhoto.transform.localScale = Vector3.one;
			newPhoto.transform.parent = transform;
			newPhoto.transform.localPosition = Vector3.zero;
			HorizontalPhoto photo = newPhoto.GetComponent<HorizontalPhoto>();
			photo.SetMyPhoto();
			photo.SetDepth(300);
			_lstPhoto.Add(photo);
		}

		if (_colliderPhoto != null)
			_colliderPhoto.enabled = false;
	}

	/// <summary>
	/// Own photo first when isMyPos, then friends of that level, skipping the player's own mid. The
	/// total is capped at 4 with the own photo and 3 without; with isMyPos and five friends, the
	/// box holds the own photo plus three friends.
	/// </summary>
	public void SetPhoto(int level, bool isMyPos, bool isLeft)
	{
		bool isActive = false;
		RemoveAll();
		_type = ArrangeType.Normal;
		_isOpen = false;
		_isLeft = isLeft;

		FRIENDS_LEVEL_PLAYINFO info;
		if (isMyPos)
		{
			GameObject newPhoto = (GameObject) NewLobbyControl.instance.flyweights.Acquire(5);
			newPhoto.transform.localScale = Vector3.one;
			newPhoto.transform.parent = transform;
			HorizontalPhoto photo = newPhoto.GetComponent<HorizontalPhoto>();
			photo.SetMyPhoto();
			_lstPhoto.Add(photo);
			isActive = true;
		}
		if (LPGameData.instance._dicLevelPlayInfo.TryGetValue((ushort)level, out info))
		{
			if (info.lstFriendMidList.Count == 0)
			{
				Logger.LogWarning(level + " level lstFriendMidList is Empty.");
			}
			else
			{
				//	친구들의 평균 점수가 가장 높은 순으로 나오도록 아이템을 넣는다.
				foreach (string mid in info.lstFriendMidList)
				{						
					// Skipping the own mid keeps the player from appearing twice.
					if (LPCommon.instance.isMIDMine(mid))
					{
						continue;
					}
					
					GameObject newPhoto = (GameObject) NewLobbyControl.instance.flyweights.Acquire(5);
					newPhoto.transform.localScale = Vector3.one;
					newPhoto.transform.parent = transform;
					HorizontalPhoto photo = newPhoto.GetComponent<HorizontalPhoto>();
					photo.SetPhoto(mid);
					_lstPhoto.Add(photo);
					isActive = true;

					if ((isMyPos && _lstPhoto.Count >= 4) || (!isMyPos && _lstPhoto.Count >= 3))
						break;
				}
			}
		}

		//	다음 단계 친구들의 평균 점수가 가장 높은 순으로 나오도록 아이템을 넣는다.
		if (level == LPCommon.instance.stageInfo.lastMapID)
		{
			// Only on the last map: friends of the next level fill the box up to 4, whatever
			// isMyPos is. With isMyPos false and two friends on this level, up to two more are
			// added from the next level.
			if (_lstPhoto.Count < 4 && LPGameData.instance._dicLevelPlayInfo.TryGetValue((ushort)(level + 1), out info))
			{
				if (info.lstFriendMidList.Count == 0)
				{
					Logger.LogWarning((level + 1) + " level lstFriendMidList is Empty.");
				}
				else
				{
					//	친구들의 평균 점수가 가장 높은 순으로 나오도록 아이템을 넣는다.
					foreach (string mid in info.lstFriendMidList)
					{						
						if (LPCommon.instance.isMIDMine(mid))
						{
							continue;
						}
						
						GameObject newPhoto = (GameObject) NewLobbyControl.instance.flyweights.Acquire(5);
						newPhoto.transform.localScale = Vector3.one;
						newPhoto.transform.parent = transform;						
						HorizontalPhoto photo = newPhoto.GetComponent<HorizontalPhoto>();
						photo.SetPhoto(mid);
						_lstPhoto.Add(photo);
						isActive = true;

						if (_lstPhoto.Count >= 4)
							break;
					}
					
				}
			}
		}
		
		// The collider is on only if at least one photo was added.
		ArrangePosition();
		if (_colliderPhoto != null)
			_colliderPhoto.enabled = isActive;
	}
	
	/// <summary>
	/// Puts the own photo first if the local mid is in the list, then one photo per remaining mid.
	/// isOnlyFriend skips mids missing from _dicFriendsInfo; only Seven caps the total, at 7.
	/// </summary>
	public void SetPhoto(List<string> lstMid, ArrangeType type = ArrangeType.Normal, HorizontalPhoto.FrameType frameType = HorizontalPhoto.FrameType.Normal, bool isLeft = false, bool isOnlyFriend = false)
	{
		bool isActive = false;
		RemoveAll();
		_type = type;
		_isOpen = false;
		_isLeft = isLeft;

		string mid = LPCommon.instance.user._profile._mid;
		foreach (string str in lstMid)
		{
			if (str == mid)
			{
				GameObject newPhoto = (GameObject) NewLobbyControl.instance.flyweights.Acquire(5);
				newPhoto.transform.parent = transform;
				newPhoto.transform.localScale = Vector3.one;

				HorizontalPhoto photo = newPhoto.GetComponent<HorizontalPhoto>();
				photo.SetMyPhoto(frameType);
				_lstPhoto.Add(photo);
				isActive = true;
				break;
			}
		}

		// This removes the local mid from the caller's list itself, so the caller sees the change.
		if (lstMid.Contains(mid))
			lstMid.Remove(mid);

		//	돌면서 만든다.
		foreach (string str in lstMid)
		{
			if (isOnlyFriend && !LPGameData.instance._dicFriendsInfo.ContainsKey(str))
			{
				continue;
			}
			
			GameObject newPhoto = (GameObject) NewLobbyControl.instance.flyweights.Acquire(5);
			newPhoto.transform.parent = transform;
			newPhoto.transform.localScale = Vector3.one;

			HorizontalPhoto photo = newPhoto.GetComponent<HorizontalPhoto>();
			photo.SetPhoto(str, frameType);
			_lstPhoto.Add(photo);
			isActive = true;
			
			if (type == ArrangeType.Seven && _lstPhoto.Count >= 7)
				break;
		}
		
		ArrangePosition();
		if (_colliderPhoto != null)
			_colliderPhoto.enabled = isActive;
	}

	/// <summary>
	/// A tap first closes whatever box is open and stops there; otherwise a multi-photo box opens
	/// and a single photo opens that player's profile.
	/// </summary>
	public void OnButtonClickedPhoto()
	{
		Logger.Log("OnButtonClickedPhoto");
		if (NewLobbyControl.instance.blockInput)
			return;
		
		if(_close != null)
		{
			_close();
			_close = null;
			return;
		}
		
		if (_lstPhoto.Count == 0)
			return;
		
		if (_lstPhoto.Count > 1)
		{
			if (_isOpen)
				return;
			
			_isOpen = true;
			// The close action is bound to this box, so running it from any box's tap closes this
			// one.
			_close = () => {
				Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
				_isOpen = false;
				ArrangePosition();
			};
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			
			ArrangePosition();
		}
		else if (_lstPhoto.Count == 1)
		{
			string mid = _lstPhoto[0]._mid;
			if (!string.IsNullOrEmpty(mid))
			{
				RequestLobbyProfileDetailInfo(mid);
			}
			else
			{
				Logger.Log("OnButtonClickedPhoto : Mid is Empty");
			}
		}
	}
	
	/// <summary>
	/// Normal, right side, count 3: xOffset = -8, so closed positions are -8, 0, 8 and open
	/// positions are -8, 47, 102. Open photos get depth 300 - 2i and are clickable; closed ones get
	/// 200 - 2i, are not clickable, and only the first shows its badge.
	/// </summary>
	public void ArrangePosition()
	{
		if (_lstPhoto.Count == 0)
			return;
		
		int i;
		int count = _lstPhoto.Count;
		if (_type == ArrangeType.Normal)
		{
			if (!_isLeft)
			{
				float xOffset = -(count - 1) * PHOTO_XOFFSET * 0.5f;
				for (i = 0; i < count; ++i)
				{
					_lstPhoto[i].gameObject.transform.localPosition = _isOpen ?
						new Vector3(PHOTO_WIDTH * i + xOffset, 0f, 0f) :
						new Vector3(PHOTO_XOFFSET * i + xOffset, 0f, 0f);
					
					if (_isOpen)
					{
						_lstPhoto[i].HideMinimon();
						_lstPhoto[i].SetDepth(300 - i * 2);
						_lstPhoto[i].SetClick(true);
					}
					else
					{
						if (i > 0)
							_lstPhoto[i].HideMinimon();
						else
							_lstPhoto[i].ShowMinimon(_isLeft);
						
						_lstPhoto[i].SetDepth(200 - i * 2);
						_lstPhoto[i].SetClick(false);
					}
				}
			}
			else
			{
				// Mirror of the right side: count 3 gives xOffset = 8, closed 8, 0, -8 and open 8,
				// -47, -102.
				float xOffset = (count - 1) * PHOTO_XOFFSET * 0.5f;
				for (i = 0; i < count; ++i)
				{
					_lstPhoto[i].gameObject.transform.localPosition = _isOpen ?
						new Vector3(-PHOTO_WIDTH * i + xOffset, 0f, 0f) :
							new Vector3(-PHOTO_XOFFSET * i + xOffset, 0f, 0f);
					
					if (_isOpen)
					{
						_lstPhoto[i].HideMinimon();
						_lstPhoto[i].SetDepth(300 - i * 2);
						_lstPhoto[i].SetClick(true);
					}
					else
					{
						if (i > 0)
							_lstPhoto[i].HideMinimon();
						else
							_lstPhoto[i].ShowMinimon(_isLeft);
						
						_lstPhoto[i].SetDepth(200 - i * 2);
						_lstPhoto[i].SetClick(false);
					}
				}
			}
		}
		else if (_type == ArrangeType.Five)
		{
			if (!_isLeft)
			{
				//	다섯 개 까지만 중앙 기준으로 좌우로, 나머지는 붙여서 position 설정
				//	인덱스 증가하는 방식
				float xOffset = -(Mathf.Min(count, 5) - 1) * PHOTO_WIDTH * 0.5f - Mathf.Clamp(count - 5, 0, 2) * 2.5f;
				for (i = 0; i < count; ++i)
				{
					_lstPhoto[i].gameObject.transform.localPosition = _isOpen || i < 5 ?
						new Vector3(PHOTO_WIDTH * i + xOffset, 0, 0f) :
						new Vector3(PHOTO_WIDTH * 4 + PHOTO_XOFFSET * Mathf.Min(i - 4, 2) + xOffset, 0, 0f);
					
					if (_isOpen)
					{
						_lstPhoto[i].HideMinimon();
						_lstPhoto[i].SetDepth(300 - i * 2);
						_lstPhoto[i].SetClick(true);
					}
					else
					{
						// Five never shows badges, open or closed.
						_lstPhoto[i].HideMinimon();
						
						_lstPhoto[i].SetDepth(300 - i * 2);
						_lstPhoto[i].SetClick(false);
					}
				}
			}
			else
			{
				// Mirror of the right side: count 7 gives xOffset 115 and positions 115, 60, 5,
				// -50, -105, then -113 and -121 when closed.
				float xOffset = (Mathf.Min(count, 5) - 1) * PHOTO_WIDTH * 0.5f + Mathf.Clamp(count - 5, 0, 2) * 2.5f;
				for (i = 0; i < count; ++i)
				{
					_lstPhoto[i].gameObject.transform.localPosition = _isOpen || i < 5 ?
						new Vector3(-PHOTO_WIDTH * i + xOffset, 0, 0f) :
						new Vector3(-(PHOTO_WIDTH * 4 + PHOTO_XOFFSET * Mathf.Min(i - 4, 2)) + xOffset, 0, 0f);
					
					if (_isOpen)
					{
						_lstPhoto[i].HideMinimon();
						_lstPhoto[i].SetDepth(300 - i * 2);
						_lstPhoto[i].SetClick(true);
					}
					else
					{
						_lstPhoto[i].HideMinimon();
						
						_lstPhoto[i].SetDepth(300 - i * 2);
						_lstPhoto[i].SetClick(false);
					}
				}
			}
		}
		else if (_type == ArrangeType.Seven)
		{
			//	고정 xOffset
			if (!_isLeft)
			{
				// Fixed start at 11, or -11 on the left, then one PHOTO_WIDTH per photo; depth and
				// badges are left as they are, and the photos are never clickable.
				float xOffset = 11f;
				for (i = 0; i < count; ++i)
				{
					_lstPhoto[i].gameObject.transform.localPosition = new Vector3(PHOTO_WIDTH * i + xOffset, 0, 0f);
					_lstPhoto[i].SetClick(false);
				}
			}
			else
			{
				float xOffset = -11f;
				for (i = 0; i < count; ++i)
				{
					_lstPhoto[i].gameObject.transform.localPosition = new Vector3(-PHOTO_WIDTH * i + xOffset, 0, 0f);
					_lstPhoto[i].SetClick(false);
				}
			}
		}

		// While open, the 2400 × 3400 collider lets a tap away from the photos still reach this
		// box's OnButtonClickedPhoto, which runs _close.
		if(_colliderPhoto != null)
		{
			if(_isOpen)
			{
				_colliderPhoto.size = new Vector3(2400f, 3400f, 1f);
			}
			else
			{
				_colliderPhoto.size = new Vector3(65f, 65f, 1f);
			}
		}

	}
	
	/// <summary>
	/// Same request as the single photo's, except the third flag is true.
	/// </summary>
	public void RequestLobbyProfileDetailInfo(string mid)
	{
		LobbyUIControl.instance.SetEnableInput(false);
		REQ_V230_LobbyProfileDetailInfo req = new REQ_V230_LobbyProfileDetailInfo();
		req.mid = mid;
		NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
	}
}
