/// <summary>
/// Encodes a request holding three 64-bit values, nUserNo, discountEventKey and chanceEventKey, for
/// a binary stream. Save writes an optional big-endian message-ID header and then the three values
/// in that fixed order. Load reads them back in the same order, and GetLength adds up the same
/// pieces. The sub-message flag controls the header on all three paths, so it must be set
/// identically before saving and loading.
/// </summary>
public sealed class REQ_V120_TreasureBoxOpen : XDR.IMessage
{
    public const int nMsgID = 241999274;
    private bool bSubMessageFlag;
    public long nUserNo;
    public long discountEventKey;
    public long chanceEventKey;
    public REQ_V120_TreasureBoxOpen()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "REQ_V120_TreasureBoxOpen";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(nUserNo);
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(discountEventKey);
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(chanceEventKey);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        // Field order is the wire format: swapping these lines without the same change in Load
        // would assign each key to the wrong field with no error raised.
        XDR.Translator.Serializer.SaveLong(stream, nUserNo);
        XDR.Translator.Serializer.SaveLong(stream, discountEventKey);
        XDR.Translator.Serializer.SaveLong(stream, chanceEventKey);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatched ID throws before any field is assigned, so the object keeps its earlier
            // values.
            if (id != nMsgID)
            {
                throw new XDR.XDRException("REQ_V120_TreasureBoxOpen.Load() - Invalid message identifier");
            }
        }
        nUserNo = XDR.Translator.Serializer.LoadLong(stream);
        discountEventKey = XDR.Translator.Serializer.LoadLong(stream);
        chanceEventKey = XDR.Translator.Serializer.LoadLong(stream);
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
