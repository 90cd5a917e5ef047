/// <summary>
/// Encodes a response carrying two 64-bit event keys, discountEventKey and chanceEventKey, and two
/// 16-bit prices, nOpenPrice and nDiscountedOpenPrice. After the optional message-ID header, the
/// four values are written and read back in that order. GetLength sums their sizes the same way.
/// The sub-message flag, false by default, decides whether the header is part of the layout.
/// </summary>
public sealed class RES_V120_TreasureBoxOpenEnableInfo : XDR.IMessage
{
    public const int nMsgID = 194357418;
    private bool bSubMessageFlag;
    public long discountEventKey;
    public long chanceEventKey;
    /// <summary>
    /// Both prices are ushort, ranging from 0 to 65535.
    /// </summary>
    public ushort nOpenPrice;
    public ushort nDiscountedOpenPrice;
    public RES_V120_TreasureBoxOpenEnableInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "RES_V120_TreasureBoxOpenEnableInfo";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(discountEventKey);
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(chanceEventKey);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nOpenPrice);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nDiscountedOpenPrice);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        // The two longs precede the two ushorts. Reordering any line here without the same change
        // in Load and GetLength breaks decoding.
        XDR.Translator.Serializer.SaveLong(stream, discountEventKey);
        XDR.Translator.Serializer.SaveLong(stream, chanceEventKey);
        XDR.Translator.Serializer.SaveUShort(stream, nOpenPrice);
        XDR.Translator.Serializer.SaveUShort(stream, nDiscountedOpenPrice);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A different message ID throws XDRException with no field assigned.
            if (id != nMsgID)
            {
                throw new XDR.XDRException("RES_V120_TreasureBoxOpenEnableInfo.Load() - Invalid message identifier");
            }
        }
        discountEventKey = XDR.Translator.Serializer.LoadLong(stream);
        chanceEventKey = XDR.Translator.Serializer.LoadLong(stream);
        // nOpenPrice is read before nDiscountedOpenPrice, matching Save.
        nOpenPrice = XDR.Translator.Serializer.LoadUShort(stream);
        nDiscountedOpenPrice = XDR.Translator.Serializer.LoadUShort(stream);
    }
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
