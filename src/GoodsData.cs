/// <summary>One item goods entry of the shop, with the sale and bonus event flags set on it.</summary>
public class GoodsData
{
    public int itemType;
    public bool isEnableDiscountEvent;
    public bool isEnableBonusEvent;

    public GoodsData(ItemGoodsData data)
    {
        itemType = data.itemId;
    }
}
