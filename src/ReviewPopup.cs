/*
 * Three-step review prompt driven by the process state. At step 0 the right button moves to step 1
 * and the left to step 2. At step 1 the right button opens the store review page after one second
 * and closes the popup, and the left just closes it. At step 2 the right button opens the help
 * board and the left closes the popup. Each change of process rewrites all three labels.
 */
using UnityEngine;

public class ReviewPopup : LPCommonPopup
{
	public GameObject _anchor;
    public UILabel _descLabel;
    public UILabel _leftLabel;
    public UILabel _rightLabel;
    public UIButton _leftButton;
	public UIButton _rightButton;
	
	#region Unity Event
	void OnDestroy()
	{
		_descLabel = null;
        _leftLabel = null;
        _rightLabel = null;
		_leftButton = null;
		_rightButton = null;
		_anchor = null;
		base.OnDestroy();
	}
	#endregion
	
	#region Get&Set
	#endregion

	#region Public Functions
    /// <summary>
    /// Shows the right button again, because ShowRewardPopup hides it, and starts at step 0.
    /// </summary>
    public void InitPopup(RES_RequestStoreReview msg)
    {
        if (LobbyUIControl.instance) LobbyUIControl.instance.SetEnableInput(true);
        
		gameObject.SetActive(true);
		gameObject.transform.localPosition = Vector3.zero;
		

		_reviewEventId = msg.reviewEventId;
		_rightButton.gameObject.SetActive(true);
		process = 0;
    }

    /// <summary>
    /// Presses are ignored while a network response is pending, but the close sound still plays.
    /// </summary>
    public void OnLeftButtonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        if(NetworkController.isWaitingForResponse == true)
        	return;

        switch (process)
        {
            case 0: process = 2; break;
            case 1: 
                OnClosePopupButtonClicked();
                break;
            case 2: 
                OnClosePopupButtonClicked();
                break;
        }
    }

    public void OnRightButtonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        if(NetworkController.isWaitingForResponse == true)
        	return;

        switch (process)
        {
            case 0: process = 1; break;
            case 1:
                // Scheduled by name on this component; the popup is closed in the same call.
                Invoke("OpenReviewURL", 1.0f);
                OnClosePopupButtonClicked();
                break;
            case 2: LineSDKController.instance.ShowBoard("help"); break;
        }
    }

    public void OpenReviewURL()
    {
        Application.OpenURL("http://review.example/app");
    }
    
    /// <summary>
    /// Shows the review's reward at step 2, whose left button closes; the right button hides until
    /// the next review.
    /// </summary>
    public void ShowRewardPopup(int type, int amount)
    {
		gameObject.SetActive(true);
		gameObject.transform.localPosition = Vector3.zero;

		// Set before the description because the process setter overwrites _descLabel with the
		// step-2 text.
		process = 2;
		_descLabel.text = string.Format(Localization.Get("lb_admin_reward"), LPGameData.instance.GetRewardName((uint)type), amount);
		_rightButton.gameObject.SetActive(false);
    }
	#endregion
	
	#region Member-Variable
    private int _process = 0;

    private string _reviewEventId = string.Empty;

    private System.Action _okay;
	#endregion
	
	#region System-Function
    private int process
    {
        get
        {
            return _process;
        }
        set
        {
            // Clamps the value into 0..2, so -1 becomes 0 and 5 becomes 2, and every value lands
            // on a defined step.
            _process = Mathf.Max(value, 0);
            _process = Mathf.Min(_process, 2);
            switch (_process)
            {
                case 0:
                    _descLabel.text     = Localization.Get("lobby_review_popup1");
                    _leftLabel.text     = Localization.Get("lobby_review_button1");
                    _rightLabel.text    = Localization.Get("lobby_review_button2");
                    break;
                case 1:
                    _descLabel.text     = Localization.Get("lobby_review_popup2");
                    _leftLabel.text     = Localization.Get("lobby_review_button3");
                    _rightLabel.text    = Localization.Get("lobby_review_button4");
                    break;
                case 2:
                    _descLabel.text     = Localization.Get("lobby_review_popup3");
                    _leftLabel.text     = Localization.Get("lobby_review_button5");
                    _rightLabel.text    = Localization.Get("lobby_review_button7");
                    break;
            }
        }
    }
	#endregion
}
