/*
 * Builds and lays out a small stack of player photos for one side-map level marker, taking each
 * photo object from the lobby's flyweight pool. SetPhoto clears the box and optionally adds the
 * player's own photo first. It then adds friends from the level's play info, capped at five. On
 * the last map it can also draw from the next level's data. It finishes by calling
 * SideMapArrangePosition. OnButtonClickedPhoto toggles between a closed overlapping stack and an
 * open spread, and stores a _close action that collapses the box again.
 */
using UnityEngine;

public class SideMapPhotoBox : HorizontalPhotoBox
{
	
	/// <summary>
	/// PHOTO_WIDTH is the step between photos when open, SIDEMAP_PHOTO_XOFFSET the step when
	/// closed; for i=3, open gives x=-165, closed gives 51 on the right side or -51 on the left.
	/// </summary>
	private const int PHOTO_WIDTH = 55;
	private const int SIDEMAP_PHOTO_XOFFSET = 17;
	
	
	/// <summary>
	/// Subtracted from the draw depth in SideMapArrangePosition, so a box with a higher chapter
	/// index draws one step below a lower one.
	/// </summary>
	private int chapterIndex;
	
	
	public void SetPhoto(int level, bool isMyPos, bool isLeft, int index)
	{
		RemoveAll();
		_isOpen = false;
		_isLeft = isLeft;

		chapterIndex = index;
		// Vector3 is a struct, so the collider center is copied, its x moved 20 units toward the
		// side the box faces, then assigned back.
		Vector3 colliderCenter = _colliderPhoto.center;
		colliderCenter.x = isLeft ? -20 : 20;
		_colliderPhoto.center = colliderCenter;

		// The own photo goes in first so it gets index 0, which means position zero and the
		// highest depth in the layout.
		if(isMyPos)
		{
			GameObject myPhotoObj = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.SideMapPhoto);
			myPhotoObj.transform.localScale = Vector3.one;
			myPhotoObj.transform.parent = this.transform;
			SideMapPhoto myPhoto = myPhotoObj.GetComponent<SideMapPhoto>();
			myPhoto.SetMyPhoto(HorizontalPhoto.FrameType.Normal);
			_lstPhoto.Add(myPhoto);
		}
		
		FRIENDS_LEVEL_PLAYINFO playInfo;
		if(LPGameData.instance._dicLevelPlayInfo.TryGetValue( (ushort) level, out playInfo) )
		{
			foreach(string s in playInfo.lstFriendMidList)
			{
				// The player's own ID is skipped so they cannot appear twice when isMyPos already
				// added them.
				if(LPCommon.instance.isMIDMine(s) )
					continue;
				
				GameObject photoObj = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.SideMapPhoto);
				photoObj.transform.localScale = Vector3.one;
				photoObj.transform.parent = this.transform;
				SideMapPhoto photo = photoObj.GetComponent<SideMapPhoto>();
				photo.SetPhoto(s, HorizontalPhoto.FrameType.Normal); // 기본
				

				_lstPhoto.Add(photo);
				
				// The cap counts every photo in the list, including the player's own, so the loop
				// stops once the box holds five.
				if(_lstPhoto.Count >= 5)
				{
					break;
				}
			}
		}
		
		// 현재 인덱스가 가장 마지막 스테이지이고, 사진이 네개이하일때 다음 인덱스의 자료를 가져오려 시도합니다.
		// 이미 다섯개면 무시됩니다.
		if(level == LPCommon.instance.stageInfo.lastMapID && _lstPhoto.Count < 5)
		{
			// The next level's key is level+1 cast to ushort; photos found there are appended
			// after those of the current level under the same five-photo cap.
			if(LPGameData.instance._dicLevelPlayInfo.TryGetValue( (ushort) (level+1), out playInfo) )
			{
				foreach(string s in playInfo.lstFriendMidList)
				{
					if(LPCommon.instance.isMIDMine(s) )
						continue;
					
					GameObject photoObj = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.SideMapPhoto);
					photoObj.transform.localScale = Vector3.one;
					photoObj.transform.parent = this.transform;
					SideMapPhoto photo = photoObj.GetComponent<SideMapPhoto>();
					photo.SetPhoto(s, HorizontalPhoto.FrameType.Normal); // 기본
					
					_lstPhoto.Add(photo);
					
					if(_lstPhoto.Count >= 5)
					{
						break;
					}
				}
			}
		}
		
		SideMapArrangePosition();
	}
	
	public void OnButtonClickedPhoto()
	{
		Logger.Log("OnButtonClickedPhoto");
		// With no photos the click does nothing: no toggle, no sound and no layout change.
		if(_lstPhoto.Count == 0)
			return;
		
		_isOpen = !_isOpen;
		
		if(_isOpen)
		{
			// A close action stored earlier is run before it is replaced; the new one marks this
			// box closed and lays it out again.
			if(_close != null)
				_close();
			_close = delegate() {
				_isOpen = false;
				SideMapArrangePosition();
			};
		}
		else
		{
			_close = null;
		}
		
		// Sound plays only when there is more than one photo, since a single photo looks the same
		// open or closed.
		if(_lstPhoto.Count > 1)
		{
			if(_isOpen)
				Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			else
				Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		}
		
		SideMapArrangePosition();
	}
	
	public void SideMapArrangePosition()
	{
		if(_lstPhoto.Count == 0)
			return;
		
		int numFriends = _lstPhoto.Count;
		// Open boxes draw above closed ones; e.g. open with chapterIndex 2 gives depths 398, 396,
		// 394 for i = 0, 1, 2, so earlier photos stay on top.
		int baseDepth = (_isOpen) ? 400 : 300;
		
		// The open spread always grows toward -x; only the closed stack's direction depends on the
		// side, fanning toward +x on the right and -x on the left.
		if(_isLeft == false) {
			for(int i=0;i<numFriends;++i) {
				_lstPhoto[i].gameObject.transform.localPosition = (_isOpen) ? new Vector3(-PHOTO_WIDTH*i,0,0) : new Vector3(SIDEMAP_PHOTO_XOFFSET*i,0,0);
				_lstPhoto[i].SetDepth(baseDepth - chapterIndex - i*2);
			}
		} else {
			for(int i=0;i<numFriends;++i) {
				_lstPhoto[i].gameObject.transform.localPosition = (_isOpen) ? new Vector3(-PHOTO_WIDTH*i,0,0) : new Vector3(-SIDEMAP_PHOTO_XOFFSET*i,0,0);
				_lstPhoto[i].SetDepth(baseDepth - chapterIndex - i*2);
			}
		}
	}
}
