/*
 * Builds the Valentine chocolate-collection event popup for event type 1. SetInfo fixes the type,
 * then fills in the event period and the cover and piece slots from LPGameData. The cover slots
 * and the three piece arrays are chosen by group key and by piece count. When a stage button is
 * pressed, TraceLevels closes this popup and any level-start popup, in order, before the stage map
 * scrolls to the chosen level. Input is turned off during that scroll and turned back on once it
 * finishes.
 */
#define DEBUG_LOG_ON
using UnityEngine;
using System;

//----------------------------------
// 발렌타인 온라인 이벤트
//----------------------------------
public class ValentainEventPopup : LPCommonPopup
{
	[SerializeField]
	private UITexture			_imageBG		=	null;
	[SerializeField]
	private UILabel				_labelEventPeriod = null;
	[SerializeField] 
	private ValentainEventCover[ ]	_chocolateCover	= null;
	[SerializeField]
	private ValentainEventItem[ ] _chocolatesA	=	null;
	[SerializeField]
	private ValentainEventItem[ ] _chocolatesB	=	null;
	[SerializeField]
	private ValentainEventItem[ ] _chocolatesC	=	null;
	[SerializeField]
	private UILabel				_labelDesc			= null;

	/// <summary>
	/// Event type used for every LPGameData lookup; SetInfo sets it to 1.
	/// </summary>
	private int					_type;
    //----------------------------------

    public void OnDestroy()
    {
		// The texture reference is cleared while _imageBG is still assigned, before the field
		// itself is nulled.
		_imageBG.mainTexture = null;
		_imageBG = null;
		_labelEventPeriod = null;
		_chocolateCover = null;
		_chocolatesA = null;
		_chocolatesB = null;
		_chocolatesC = null;
		_labelDesc = null;
		base.OnDestroy();
	}

	void Start()
	{
		// The `as` cast leaves mainTexture null if the loaded resource is not a Texture2D.
		_imageBG.mainTexture = LPDownload.instance.Load( LPDownload.eResourceType.IMAGEDATA, "Event_Chocolate_bg" ) as Texture2D;
	}

	//----------------------------------
	// 정보를 세팅한다.
	//
	//----------------------------------
	public void SetInfo()
	{
		// Clears any close callback left over from an earlier use before the popup is filled.
		SetDelegate( null, false );
		_type	=	1;
		UpdatePeriod();
		// UpdatePeriod and UpdateChocolate both read _type, so it must be assigned first.
		UpdateChocolate();
	}

	//----------------------------------
	// 설명을 세팅한다.
	//
	//----------------------------------
	public void SetDescription( bool hasReward )
	{
		// hasReward picks the desc_B text, otherwise desc_A.
		if( hasReward )
		{
			_labelDesc.text = Localization.Get( "lb_valentain16_desc_B" );
		}
		else
		{
			_labelDesc.text =  Localization.Get( "lb_valentain16_desc_A" );
		}
	}

	//----------------------------------
	// 기간을 세팅한다.
	//
	//----------------------------------
	public void UpdatePeriod()
	{
		// With no event plan for _type, the period label keeps whatever text it had.
		LPGameData.EventPlan eventInfo	=	LPGameData.instance.GetEventPlan( _type );
		if( eventInfo != null )
		{
			// Both bases are the Unix epoch moved nine hours forward, so the millisecond stamps
			// below become wall-clock times with that offset.
			DateTime startTime	= new DateTime( 1970,1,1,0,0,0,0 ).AddHours(9);
			DateTime endTime	= new DateTime( 1970,1,1,0,0,0,0 ).AddHours(9);

			Logger.Log( "begin = " + eventInfo.startStamp );
			startTime		=	startTime.AddMilliseconds( eventInfo.startStamp );
			Logger.Log( "stime = " + startTime.ToLongDateString() );

			Logger.Log( "end = " + eventInfo.playableStamp );
			endTime			=	endTime.AddMilliseconds( eventInfo.playableStamp );
			Logger.Log( "etime = " + endTime.ToLongDateString() );

			// The formatted label uses only month and day, so an event from 2/1 to 2/14 shows
			// those four numbers.
			if( LPGameData.instance.isEventPlayable(_type)  )
			{
				_labelEventPeriod.text = string.Format( Localization.Get("lb_third_anniversary_event_period"),startTime.Month, startTime.Day, endTime.Month, endTime.Day);
			}
			else
			{
				_labelEventPeriod.text = Localization.Get( "lb_event_end" );
			}
		}
	}
	
	//----------------------------------

	public void UpdateReward( string strState )
	{
		Logger.Log( "UpdateReward = " + strState );


		// Each of the three cover slots gets its own fixed value; strState is only logged.
		_chocolateCover[0].UpdateMinimon( 23 );
		_chocolateCover[1].UpdateMinimon( 24 );
		_chocolateCover[2].UpdateMinimon( 25 );
	}

	//----------------------------------
	// 초콜릿 보상 정보를 업데이트한다.
	//
	//----------------------------------
	public bool UpdateChocolate()
	{
		bool isHasCover	=	false;
		LPGameData.CollectEventTypeInfo eventTypeInfo = LPGameData.instance.GetCollectEventTypeInfo( _type );
		// Returns false when there is no collect info for the event type, and nothing is updated.
		if( eventTypeInfo == null ){ return false; }
		foreach( int key in eventTypeInfo._dict.Keys )
		{
			LPGameData.CollectEventGroupInfo groupInfo = eventTypeInfo._dict[key];
			if( groupInfo._isCompleted == true )
			{
				// Any completed group makes the result true, even if its key has no matching cover
				// below.
				isHasCover	=	true;
			}
			
			// Group keys 1 to 3 map to cover slots 0 to 2, and other keys get no cover. The third
			// argument is true while the reward is still unclaimed.
			switch( key )
			{
			case 1:
				_chocolateCover[0].SetInfo( key, groupInfo._isCompleted, !groupInfo._isRewardReceived );
				break;

			case 2:
				_chocolateCover[1].SetInfo( key, groupInfo._isCompleted, !groupInfo._isRewardReceived );
				break;

			case 3:
				_chocolateCover[2].SetInfo( key, groupInfo._isCompleted, !groupInfo._isRewardReceived );
				break;

			}
			//--------------------------------------------------------

			int i	=	0;
			// The piece count picks the slot array: 9 goes to A, 5 to B and 3 to C. Pieces fill
			// slots from index 0 in dictionary enumeration order, and any other count is only
			// logged.
			switch( groupInfo._dict.Count )
			{
			case 9:
				foreach( int subKey in groupInfo._dict.Keys )
				{								
					_chocolatesA[i].SetInfo( this, groupInfo._dict[subKey] );
					i++;
				}
				break;

			case 5:
				foreach( int subKey in groupInfo._dict.Keys )
				{								
					_chocolatesB[i].SetInfo( this, groupInfo._dict[subKey] );
					i++;
				}
				break;

			case 3:
				foreach( int subKey in groupInfo._dict.Keys )
				{								
					_chocolatesC[i].SetInfo( this, groupInfo._dict[subKey] );
					i++;
				}
				break;

			default:
				Logger.Log( "PieceInfo is wrong!!!!" );
				break;
			}
		}
		//----------------------------------

		return isHasCover;
	}

	//----------------------------------
	// 스테이지로 이동한다.
	//
	//----------------------------------
	private void TraceLevels( Action next )
	{
		//-------------------------------
		SetDelegate(()=> 
		             {
			// Runs as this popup's close callback and then hands off to next.
			LobbyUIControl.instance.uiState	=	UIState.TopNBottom;
			if( HorizontalStageController.instance)
			{
				if( LobbyUIControl.instance._popupMgr.isLevelStartPopupShown )
				{
					// When a level-start popup is open, next is chained into that popup's close
					// callback, so it runs only after both popups have closed. Its UI is reset
					// first.
					LobbyUIControl.instance._popupMgr.levelStartPopup.SetDelegate(()=>
					                                                              {					
						//--------------
						LobbyUIControl.instance._popupMgr.levelStartPopup.SetDefaultUI();
						//--------------
						
						if( next!=null  )	{	next();	}
						return;
					} , false);
					LobbyUIControl.instance._popupMgr.levelStartPopup.OnClosePopupButtonClicked();
				}
				else
				{
					if( next!=null )	{	next();	}
				}
			}
			else
			{
				if( next!=null )	{	next();	}
			}
			return;
		},  false);			
		// The delegate is registered before this call, so it is in place when the close runs.
		OnClosePopupButtonClicked();
	}


	//----------------------------------
	// 레벨 버튼을 클릭했다. 
	//
	//----------------------------------
	public void OnLevelButtonClicked( int level )
	{
		Logger.Log("OnButtonClickLevel = " + level );
		//--------------		
		if( LobbyUIControl.instance == null ){ return; }
		
		// If either early return is taken, input is left as it was and nothing moves.
		if( HorizontalStageController.instance == null ) { 	return; }
				

		// Input stays off until the scroll's completion callback turns it back on.
		LobbyUIControl.instance.SetEnableInput( false );
		
		//-------------------------------
		TraceLevels( ()=>
	   	{
			// The level number is turned into a stage index before the map scrolls.
			HorizontalStageController.instance.GoToPosition( HorizontalStageController.instance.GetStageIndex( level ), 10, 
			() =>
			{
				// delegate job
				LobbyUIControl.instance.SetEnableInput( true );
				return;
			});
			return;
		});
		
		//-------------------------------		
	}

	public void OnChocolatesAButtonClicked()
	{
		LobbyUIControl.instance.SetEnableInput( true );

	}

	public void OnChocolatesBButtonClicked()
	{
		LobbyUIControl.instance.SetEnableInput( true );
	}

	public void OnChocolatesCButtonClicked()
	{
		LobbyUIControl.instance.SetEnableInput( true );
	}

	//----------------------------------
	// 사운드 버튼을 클릭했다. 
	//
	//----------------------------------
	public void OnPlaySoundButtonClicked()
	{
		LobbyUIControl.instance.SetEnableInput( false );
		Speaker.instance.Play( SoundTags.LB_FX_COMMON_OK );
	}
}
