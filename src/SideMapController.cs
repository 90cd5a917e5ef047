/*
 * Slides the chapter side map in and out of the lobby and keeps its scrolling list in step.
 * InitSideMapInfo builds one list item per stage. OnSideMapOpenClicked slides the view in and
 * springs the list to the player's current chapter. The animated close slides the view back out,
 * and CloseSideMap snaps it away at once. The animated paths disable lobby input first and
 * re-enable it in their completion callbacks.
 */
using UnityEngine;

public class SideMapController : MonoBehaviour {

    public GameObject _sideMapVeiw;
    public UIDraggablePanel2 _dragPanel;
    public GameObject _inputBlocker;
    [SerializeField]
    private SpringPanel _spring;
    /// <summary>
    /// Row height of one chapter item, also used for the scroll offsets.
    /// </summary>
    private const float STAGE_HEIGHT = 220f;

    void OnDestroy() {
        _sideMapVeiw = null;
        _dragPanel = null;
        _inputBlocker = null;
        _spring = null;
    }

    /// <summary>
    /// Rows are laid out bottom up, 220 apart from y -375, with chapter numbers reversed. For 10
    /// stages, row 0 shows chapter 9 at -375 and row 9 shows chapter 0 at 1605.
    /// </summary>
    public void InitSideMapInfo() {
        Logger.Log("chapter count = " + HorizontalStageController.instance.GetStageCount());
        this._sideMapVeiw.SetActive(false);
        this._dragPanel.panel.clipOffset = new Vector2(0, 0);
        int chapterTotal = HorizontalStageController.instance.GetStageCount();
        this._dragPanel.Init( chapterTotal, (item, index) => {
            SideMapListItem chapterItem = (SideMapListItem)item;
            item.transform.localPosition = new Vector3(0, (-375f) + (index * STAGE_HEIGHT), 0);
            chapterItem.SetInfo(chapterTotal - index - 1);
        });
        this._dragPanel.ResetPosition();
    }

    /// <summary>
    /// While the spring animation runs, the drag panel's position tracking is refreshed every
    /// frame.
    /// </summary>
    void LateUpdate() {
        if (_spring.enabled) _dragPanel.UpdateCurrentPosition();
    }

    public void OnSideMapOpenClicked() {
        if (NetworkController.isWaitingForResponse || LobbyUIControl.instance._popupMgr.enablePopupCnt > 0) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NewLobbyControl.instance.blockInput) return;

        LobbyUIControl.instance._topPanel.depth = 1;
        LobbyUIControl.instance.SetEnableInput(false);
        _sideMapVeiw.SetActive(true);
        _inputBlocker.SetActive(true);

        float halfViewHeight = _dragPanel.panel.GetViewSize().y / 2f;
        float localY = 0f;

        // Position move to current chapter.
        int level = LPCommon.instance.lastLevel >= LPCommon.instance.stageInfo.lastMapID ? LPCommon.instance.stageInfo.lastMapID : LPCommon.instance.lastLevel;
        int chapterIndex = HorizontalStageController.instance.GetStageIndex(level) + 1;
        float maxY = HorizontalStageController.instance.GetStageCount() * STAGE_HEIGHT - _dragPanel.panel.GetViewSize().y;
        localY = Mathf.Clamp(((HorizontalStageController.instance.GetStageCount() - chapterIndex) * STAGE_HEIGHT) - halfViewHeight + 110f, 0f, maxY);

        Vector3 pos = _dragPanel.transform.localPosition;
        pos.y = localY;

        // Slides the view to x -495, then springs the list to the target. Stage contents are
        // hidden and input returns only after the spring finishes.
        AnimatePosition.Do(_sideMapVeiw, EZAnimation.ANIM_MODE.To, new Vector3(-495f, 0f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.25f, 0, null, (e) => {
            _sideMapVeiw.transform.localPosition = new Vector3(-495f, 0f, 0f);
            SpringPanel.Begin(_dragPanel.gameObject, pos, 5f, () => {
                _dragPanel.UpdateCurrentPosition();

                HorizontalStageController.instance.ShowContents(false);
                LobbyUIControl.instance.SetEnableInput(true);
            });
        } );
    }

    public void OnSideMapCloseClicked() {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        LobbyUIControl.instance.SetEnableInput(false);
        HorizontalStageController.instance.ShowContents(true);

        // Stage contents come back before the slide starts. The blocker and the view are hidden
        // only in the completion callback.
        AnimatePosition.Do(_sideMapVeiw, EZAnimation.ANIM_MODE.To, new Vector3(270f, 0f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.3f, 0.5f, null, (e) => {
            _sideMapVeiw.transform.localPosition = new Vector3(270f, 0f, 0f);
            _inputBlocker.SetActive(false);
            _sideMapVeiw.SetActive(false);
            LobbyUIControl.instance.SetEnableInput(true);
            
        } );
    }

    /// <summary>
    /// Immediate close without animation: it moves the view to x 270 but leaves it active, unlike
    /// the animated close.
    /// </summary>
    public void CloseSideMap() {
        Logger.Log("CloseSideMap");
        _sideMapVeiw.transform.localPosition = new Vector3(270f, 0f, 0f);
        _inputBlocker.SetActive(false);
        HorizontalStageController.instance.ShowContents(true);
        LobbyUIControl.instance.SetEnableInput(true);
    }
}
