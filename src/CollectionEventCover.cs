/*
 * Displays one collection reward slot: a completion cover badge chosen by group, a minimon image
 * with description and grade stars, and a lit button state. SetInfo stores the event type and
 * group and sets the closed and enabled flags, whose setters toggle the cover and the button
 * light. UpdateMinimon looks up a reward and, when it is a minimon, shows its image, text and
 * stars. A click sends a reward request for the stored type and group when the slot is enabled, or
 * shows a notice otherwise.
 */
using UnityEngine;

public class CollectionEventCover : MonoBehaviour
{
	[SerializeField]
	private UITexture _imageCover;
	
	[SerializeField]
	private UITexture _imageMinimon;
	
	[SerializeField]
	private GameObject _imageButtonLight;
	
	[SerializeField]
	private UILabel _labelDesc;
	
	[SerializeField]
	private Animation _animClose;
	
	[SerializeField]
	private GameObject[] _goStar;
	
	/// <summary>
	/// Stored by SetInfo and sent unchanged in the reward request.
	/// </summary>
	private int _type;
	private int _group;
	
	private bool _isClosed = false;
	/// <summary>
	/// Setting this shows the cover image when true and hides it when false, so the flag and the
	/// cover stay in step.
	/// </summary>
	public bool isClosed
	{
		get
		{
			return _isClosed;
		}
		set
		{
			_isClosed = value;
			
			_imageCover.gameObject.SetActive(_isClosed);
		}
	}
	
	private bool _isEnable = false;
	/// <summary>
	/// Setting this shows the button light when true; OnButtonClicked reads it to choose between
	/// sending the request and showing the notice.
	/// </summary>
	public bool isEnable
	{
		get
		{
			return _isEnable;
		}
		set
		{
			_isEnable = value;
			_imageButtonLight.SetActive(_isEnable);
		}
	}
	
	public void OnDestroy()
	{
		_imageCover = null;
		_imageMinimon = null;
		_imageButtonLight = null;
		_labelDesc = null;
		_animClose = null;
		
		_goStar = null;
	}
	
	public void SetInfo(int type, int group, bool closed, bool enable)
	{
		_type = type;
		_group = group;
		isClosed = closed;
		
		isEnable = enable;
		
		// Group 1 gets the 3star cover, group 2 the 2star and group 3 the 1star, so the badge's
		// star count is 4 minus the group; any other group clears the cover.
		switch(_group)
		{
		case 1:
			_imageCover.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Badge_3star_Complete") as Texture2D;
			break;
		case 2:
			_imageCover.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Badge_2star_Complete") as Texture2D;
			break;
		case 3:
			_imageCover.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Badge_1star_Complete") as Texture2D;
			break;			
		default:
			_imageCover.mainTexture = null;
			break;
		}
	}
	
	public void UpdateMinimon(int group, int reward)
	{
		// Image and text are cleared first, so a missing reward, a non-minimon reward or an
		// unknown minimon leaves them empty, and the stars stay as they were in those cases.
		LPGameData.RewardInfo rinfo = LPGameData.instance.GetRewardInfo((uint)reward);
		
		_imageMinimon.mainTexture = null;
		_labelDesc.text = string.Empty;
		
		if(rinfo != null && rinfo.strType == "Minimon")
		{
			LPGameData.MinimonInfo minfo = LPGameData.instance.GetMinimon(rinfo.itemType);
			
			if(minfo != null)
			{
				_imageMinimon.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, string.Format("m_{0:000}_Normal", minfo.id)) as Texture2D;
				_imageMinimon.MakePixelPerfect();
				// The group passed in here, not the one stored by SetInfo, chooses text A for
				// group 1 and text C for every other group.
				if(group == 1)
				{
					_labelDesc.text = string.Format(Localization.Get("lb_complete_collection_A"), Localization.Get(minfo.name));
				}
				else
				{
					_labelDesc.text = string.Format(Localization.Get("lb_complete_collection_C"), Localization.Get(minfo.name));
				}
				
				SetGrade(minfo.grade);
			}
		}
	}
	
	void SetGrade(int grade)
	{
		// Shows the first grade stars, up to five, spaced 22 apart at height 84 and centred: star
		// i sits at x = 22i - 11(grade - 1), so grade 3 gives -22, 0 and 22. Hidden stars are
		// moved to x 0. Grades outside 1 to 5 leave the stars as they were, and _goStar needs five
		// entries.
		switch(grade)
		{
		case 1:
			_goStar[0].SetActive(true);
			_goStar[0].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[1].SetActive(false);
			_goStar[1].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[2].SetActive(false);
			_goStar[2].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[3].SetActive(false);
			_goStar[3].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[4].SetActive(false);
			_goStar[4].transform.localPosition = new Vector3(0, 84, 0);
			break;
		case 2:
			_goStar[0].SetActive(true);
			_goStar[0].transform.localPosition = new Vector3(-11, 84, 0);
			
			_goStar[1].SetActive(true);
			_goStar[1].transform.localPosition = new Vector3(11, 84, 0);
			
			_goStar[2].SetActive(false);
			_goStar[2].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[3].SetActive(false);
			_goStar[3].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[4].SetActive(false);
			_goStar[4].transform.localPosition = new Vector3(0, 84, 0);
			break;
		case 3:
			_goStar[0].SetActive(true);
			_goStar[0].transform.localPosition = new Vector3(-22, 84, 0);
			
			_goStar[1].SetActive(true);
			_goStar[1].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[2].SetActive(true);
			_goStar[2].transform.localPosition = new Vector3(22, 84, 0);
			
			_goStar[3].SetActive(false);
			_goStar[3].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[4].SetActive(false);
			_goStar[4].transform.localPosition = new Vector3(0, 84, 0);
			break;
		case 4:
			_goStar[0].SetActive(true);
			_goStar[0].transform.localPosition = new Vector3(-33, 84, 0);
			
			_goStar[1].SetActive(true);
			_goStar[1].transform.localPosition = new Vector3(-11, 84, 0);
			
			_goStar[2].SetActive(true);
			_goStar[2].transform.localPosition = new Vector3(11, 84, 0);
			
			_goStar[3].SetActive(true);
			_goStar[3].transform.localPosition = new Vector3(33, 84, 0);
			
			_goStar[4].SetActive(false);
			_goStar[4].transform.localPosition = new Vector3(0, 84, 0);
			break;
		case 5:
			_goStar[0].SetActive(true);
			_goStar[0].transform.localPosition = new Vector3(-44, 84, 0);
			
			_goStar[1].SetActive(true);
			_goStar[1].transform.localPosition = new Vector3(-22, 84, 0);
			
			_goStar[2].SetActive(true);
			_goStar[2].transform.localPosition = new Vector3(0, 84, 0);
			
			_goStar[3].SetActive(true);
			_goStar[3].transform.localPosition = new Vector3(22, 84, 0);
			
			_goStar[4].SetActive(true);
			_goStar[4].transform.localPosition = new Vector3(44, 84, 0);
			break;
		default:
			break;
		}
	}
	
	public void OnButtonClicked()
	{
		// When enabled, the request goes out with the stored type and group narrowed to byte;
		// otherwise a notice dialog with no callbacks is shown.
		if(isEnable)
		{
			REQ_V270_CollectEventReceiveReward req = new REQ_V270_CollectEventReceiveReward();
			req.eventType = (byte)_type;
			req.groupId = (byte)_group;
			NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
		}
		else
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_getresult_popup2_else"), null, null, false);
		}
	}
	
	public void OnPlaySoundClicked()
	{	
		// Disables input and plays the confirm sound.
		LobbyUIControl.instance.SetEnableInput(false);
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}
}
