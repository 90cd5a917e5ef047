/// <summary>
/// Shows a localized item name and a message; on confirm it plays the close sound, then, unless a
/// network response is pending, runs the stored callback once, clears it and closes the popup.
/// </summary>
public class JamesGiftPopup : LPCommonPopup
{
    public UILabel _labelItem;
    public UILabel _labelMessage;

    System.Action _okay;

    public void SetInfo(string itemKey, string message, System.Action okay)
    {
        _labelItem.text = Localization.Get(itemKey);
        _labelMessage.text = message;
        _okay = okay;
    }

    public void OnOkay()
    {   
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		if (NetworkController.isWaitingForResponse) {
            return;
        }
        if (_okay != null) {
            _okay();
            _okay = null;
        }
        OnClosePopupButtonClicked();
    }
}
