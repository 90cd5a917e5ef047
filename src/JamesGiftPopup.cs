public class JamesGiftPopup : LPCommonPopup
{
    public void OnOkay()
    {   
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		// The close sound plays even when a pending server reply keeps the popup open.
		if (NetworkController.isWaitingForResponse) {
            return;
        }
        OnClosePopupButtonClicked();
    }
}
