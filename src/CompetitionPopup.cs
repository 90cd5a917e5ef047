/*
 * Shows the ranking battle popup. SetInfo drops any previous list, keeps the ranking list from the
 * server message and hands its count to the drag panel. The panel then fills each visible
 * CompetitionListItem through a callback that passes a 1-based rank. UpdatePeriod formats the
 * start and end month/day from stamps held in LPGameData. RemoveAll and DestroyItem both empty the
 * panel and release the list, and DestroyItem also unloads unused assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 랭킹 전투 팝업.
/// </summary>
public class CompetitionPopup : LPCommonPopup
{
    /// <summary>
    /// 이벤트 기간.
    /// </summary>
    public UILabel _labelEventPeriod;

    /// <summary>
    /// 보상 드래그 패널.
    /// </summary>
    public UIDraggablePanel2 _dragPanel;

    /// <summary>
    /// 랭킹 정보들.
    /// </summary>
    private List<XDRNPCRankingComponent> _rankingComponents;

    /// <summary>
    /// On the destroy.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        // RemoveAll reads _dragPanel, so it must run before that field is set to null.
        this.RemoveAll();

        this._dragPanel = null;
        this._labelEventPeriod = null;
    }

    /// <summary>
    /// Removes all.
    /// </summary>
    public void RemoveAll()
    {
        this._dragPanel.RemoveAll();

        if (this._rankingComponents != null)
        {
            this._rankingComponents.Clear();
            this._rankingComponents= null;
        }
    }

    /// <summary>
    /// Sets the info.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetInfo(RES_RivalNPCRanking msg)
    {
        this.DestroyItem();

        this._rankingComponents = msg.rankingComponents;

        Logger.Log("_rankingComponents.Count = " + this._rankingComponents.Count);

        this._dragPanel.transform.localPosition = new Vector3(2, -33, 0);
        // The list panel is drawn one depth above the popup's own panel.
        this._dragPanel.panel.depth = _panel.depth + 1;
        this._dragPanel.panel.clipOffset = new Vector2(0, 0);
        
        this._dragPanel.Init(this._rankingComponents.Count,
                             ( item, index) =>
                             {
            // Skips any index the panel requests outside the list; index 0 is shown as rank 1.
            if (index >= 0 && this._rankingComponents.Count > index)
            {
                CompetitionListItem tempItem = (CompetitionListItem)item;
                tempItem.SetInfo(this._rankingComponents[index], index+1);
            }
        }
        , null);

        this._dragPanel.ResetPosition();

        this.UpdatePeriod();
    }

    /// <summary>
    /// 이벤트 기간 갱신.
    /// </summary>
    public void UpdatePeriod()
    {
        // Millisecond stamps are added to the Unix epoch shifted by nine hours, the same
        // conversion the collection popup uses.
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9d).AddMilliseconds(LPGameData.instance.competitionStartStamp);
        DateTime endTime =  new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9d).AddMilliseconds(LPGameData.instance.competitionEndStamp);

        _labelEventPeriod.text = string.Format(
            Localization.Get("lb_third_anniversary_event_period"),
            startTime.Month, startTime.Day, endTime.Month, endTime.Day);
    }

    /// <summary>
    /// 아이템 파괴.
    /// </summary>
    public void DestroyItem()
    {
        this._dragPanel.RemoveAll();

        if(this._rankingComponents != null)
        {
            this._rankingComponents.Clear();
            this._rankingComponents = null;
        }

        // Runs after the list items and references are released, so their assets can be unloaded.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 돌아가기 버튼 클릭.
    /// </summary>
    public void OnCloseButtonClicked()
    {
        this.OnClosePopupButtonClicked();
    }
}
