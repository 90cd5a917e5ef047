/*
 * Shows the completion cover for one group in the collect event. SetInfo records the group,
 * toggles the cover and button light, and picks a cover texture for the group. UpdateMinimon looks
 * up a reward and, if it is a Minimon, shows its image, description and star grade. The button
 * asks the server to hand out the group's item when it is enabled, and otherwise shows a notice.
 */
using UnityEngine;
using XDR;

public class ValentainEventCover : MonoBehaviour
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
    /// Group id set by SetInfo; it picks the cover texture and is sent as a byte in the receive
    /// request.
    /// </summary>
    private int _group;

    private bool _isClosed;
    /// <summary>
    /// The cover image is visible only while closed is true.
    /// </summary>
    public bool isClosed
    {
        get { return _isClosed; }
        set
        {
            _isClosed = value;
            _imageCover.gameObject.SetActive(_isClosed);
        }
    }

    private bool _isEnable;
    /// <summary>
    /// Shows or hides the button light along with the flag.
    /// </summary>
    public bool isEnable
    {
        get { return _isEnable; }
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

    public void SetInfo(int group, bool closed, bool enable)
    {
        _group = group;
        isClosed = closed;
        isEnable = enable;

        // The star count runs opposite to the group number: group 1 shows the 3-star cover and
        // group 3 the 1-star cover. Any other group clears the texture.
        switch (_group)
        {
            case 1:
                _imageCover.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Chocolate_3star_Complete") as Texture2D;
                break;
            case 2:
                _imageCover.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Chocolate_2star_Complete") as Texture2D;
                break;
            case 3:
                _imageCover.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Chocolate_1star_Complete") as Texture2D;
                break;
            default :
                _imageCover.mainTexture = null;
                break;
        }
    }

    public void UpdateMinimon(int reward)
    {
        LPGameData.RewardInfo reward_info = LPGameData.instance.GetRewardInfo((uint)reward);

        // Image and text are cleared first, so a missing or non-Minimon reward leaves them blank.
        // The stars are not reset in that case.
        _imageMinimon.mainTexture = null;
        _labelDesc.text = string.Empty;

        if (reward_info != null && reward_info.strType == "Minimon")
        {
            LPGameData.MinimonInfo miniminInfo = LPGameData.instance.GetMinimon(reward_info.itemType);

            if (miniminInfo != null)
            {
                // The Minimon id is zero-padded to three digits: id 5 loads "m_005_Normal".
                _imageMinimon.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, string.Format("m_{0:000}_Normal", miniminInfo.id)) as Texture2D;
                _imageMinimon.MakePixelPerfect();

                _labelDesc.text = string.Format(Localization.Get("lb_valentain16_completion"), Localization.Get(miniminInfo.name));

                SetGrade(miniminInfo.grade);
            }
        }
    }

    /// <summary>
    /// Shows the first grade stars, centred at y = 130 and spaced 22 apart, and parks the hidden
    /// stars at (0, 130). Grade 3, for example, places stars at x -22, 0 and 22. Grades outside 1-5
    /// leave the stars as they were, and the array must have at least five entries.
    /// </summary>
    private void SetGrade(int grade)
    {
        switch (grade)
        {
            case 1:
                _goStar[0].SetActive(true);
                _goStar[0].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[1].SetActive(false);
                _goStar[1].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[2].SetActive(false);
                _goStar[2].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[3].SetActive(false);
                _goStar[3].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[4].SetActive(false);
                _goStar[4].transform.localPosition = new Vector3(0, 130, 0);
                break;
            case 2:
                _goStar[0].SetActive(true);
                _goStar[0].transform.localPosition = new Vector3(-11, 130, 0);
                _goStar[1].SetActive(true);
                _goStar[1].transform.localPosition = new Vector3(11, 130, 0);
                _goStar[2].SetActive(false);
                _goStar[2].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[3].SetActive(false);
                _goStar[3].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[4].SetActive(false);
                _goStar[4].transform.localPosition = new Vector3(0, 130, 0);
                break;
            case 3:
                _goStar[0].SetActive(true);
                _goStar[0].transform.localPosition = new Vector3(-22, 130, 0);
                _goStar[1].SetActive(true);
                _goStar[1].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[2].SetActive(true);
                _goStar[2].transform.localPosition = new Vector3(22, 130, 0);
                _goStar[3].SetActive(false);
                _goStar[3].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[4].SetActive(false);
                _goStar[4].transform.localPosition = new Vector3(0, 130, 0);
                break;
            case 4:
                _goStar[0].SetActive(true);
                _goStar[0].transform.localPosition = new Vector3(-33, 130, 0);
                _goStar[1].SetActive(true);
                _goStar[1].transform.localPosition = new Vector3(-11, 130, 0);
                _goStar[2].SetActive(true);
                _goStar[2].transform.localPosition = new Vector3(11, 130, 0);
                _goStar[3].SetActive(true);
                _goStar[3].transform.localPosition = new Vector3(33, 130, 0);
                _goStar[4].SetActive(false);
                _goStar[4].transform.localPosition = new Vector3(0, 130, 0);
                break;
            case 5:
                _goStar[0].SetActive(true);
                _goStar[0].transform.localPosition = new Vector3(-44, 130, 0);
                _goStar[1].SetActive(true);
                _goStar[1].transform.localPosition = new Vector3(-22, 130, 0);
                _goStar[2].SetActive(true);
                _goStar[2].transform.localPosition = new Vector3(0, 130, 0);
                _goStar[3].SetActive(true);
                _goStar[3].transform.localPosition = new Vector3(22, 130, 0);
                _goStar[4].SetActive(true);
                _goStar[4].transform.localPosition = new Vector3(44, 130, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// When enabled, sends the receive request with the group narrowed to a byte; when disabled,
    /// shows a notice dialog.
    /// </summary>
    public void OnButtonClicked()
    {
        if (isEnable)
        {
            REQ_V260_CollectEventReceiveItem req = new REQ_V260_CollectEventReceiveItem();
            req.groupId = (byte)_group;
            NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
        }
        else
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_getresult_popup2_else"));
        }
    }
    
    /// <summary>
    /// Disables lobby input and plays the OK sound.
    /// </summary>
    public void OnPlaySoundClicked()
    {
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }
}
