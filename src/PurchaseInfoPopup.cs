/*
 * Fills the paid and free ruby labels from a coin balance response with group separators; the
 * heart labels are not filled here, only released on destroy.
 */
using UnityEngine;

public class PurchaseInfoPopup : LPCommonPopup
{
    public UILabel _payRuby;
    public UILabel _payHeart;
    public UILabel _freeRuby;
    public UILabel _freeHeart;

    public override void OnDestroy()
    {
        base.OnDestroy();
        _payRuby = null;
        _payHeart = null;
        _freeRuby = null;
        _freeHeart = null;
    }

    public void SetInfo(RES_GetCoinBalance info)
    {
        _payRuby.text = info.nPaidRuby.ToString("N0");
        _freeRuby.text = info.nFreeRuby.ToString("N0");
    }


}
