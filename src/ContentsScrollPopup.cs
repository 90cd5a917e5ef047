/*
 * Shows one sale item in a draggable scroll panel, filled from either a gift-box or a
 * heart-subscription sale response. Init sets up the panel once and captures its single list item;
 * SetDefaultLocation then nudges the panel's layout over the next frames.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ContentsScrollPopup : LPCommonPopup
{
    public UIDraggablePanel2 _dragPanel;
    public ContentsScrollItem _content;

    public void OnDestroy()
    {
        _dragPanel = null;
        _content = null;
        base.OnDestroy();
    }

    public void Init()
    {
        _dragPanel.transform.localPosition = Vector3.zero;
        // One above the popup's own panel depth, so the scroll content draws over the popup.
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.panel.clipOffset = new Vector2(0f, 0f);

        // The panel is set up only until its single item has been captured; later calls reuse
        // _content.
        if (_content == null)
        {
            _dragPanel.panel.clipOffset = new Vector2(0f, 0f);
            _dragPanel.Init(1, new UIDraggablePanel2.ChangeIndexDelegate((LPUIListItem item, int index) =>
            {
                if (index == 0)
                {
                    _content = (ContentsScrollItem)item;
                }
            }));
        }

        StartCoroutine("SetDefaultLocation");
    }

    /// <summary>
    /// Waits two frames, moves the clip offset down 25 and the panel up 25 so the two shifts cancel
    /// on screen, then turns the panel off and on a frame later.
    /// </summary>
    IEnumerator SetDefaultLocation()
    {
        yield return null;
        yield return null;

        _dragPanel.panel.clipOffset = new Vector2(0f, -25f);
        _dragPanel.transform.localPosition = new Vector3(0f, 25f, 0f);
        _dragPanel.gameObject.SetActive(false);

        yield return null;

        _dragPanel.gameObject.SetActive(true);
    }

    public void SetInfo(RES_V180_GiftBoxInfo info)
    {
        // Times arrive as milliseconds since the Unix epoch, shifted by nine hours before display.
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(info.startDateTime);
        DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(info.endDateTime);

        // SetContents is called right after Init, so the index-0 callback must already have stored
        // _content by then.
        Init();
        _content.SetContents(true);
        _content.SetPeriod(start, end);
        _content.SetCost((int)info.orgPrice, (int)info.salePrice);
    }

    public void SetInfo(RES_V180_HeartSubscriptionSaleInfo info)
    {
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(info.startDateTime);
        DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(info.endDateTime);

        Init();
        // false selects the heart-subscription layout; the gift-box overload passes true.
        _content.SetContents(false);
        _content.SetPeriod(start, end);
        _content.SetCost((int)info.orgPrice, (int)info.salePrice);
    }
}
