/// <summary>Protocol constants of the ruby promotion messages (RES_RubyPromotionPopup.promotionPopupType).</summary>
public static class XDef2
{
    public enum RubyShopType
    {
        SINGLE = 1,
        DOUBLE = 2,
    }
}
