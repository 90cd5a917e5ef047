/// <summary>
/// Serializes a response with five fixed-size fields in this order: nErrCode as int, nRewardType
/// and nRewardAmount as ushort, and nRuby and nFriendsCoin as uint. GetLength, Save and Load all
/// use that order after the optional message-ID header. The sub-message flag removes the header
/// from all three at once.
/// </summary>
public sealed class RES_V120_TreasureBoxOpen : XDR.IMessage
{
    public const int nMsgID = 223752506;
    private bool bSubMessageFlag;
    public int nErrCode;
    public ushort nRewardType;
    /// <summary>
    /// nRewardAmount is a ushort, so amounts above 65535 cannot be represented. nRuby and
    /// nFriendsCoin, by contrast, are 32-bit unsigned.
    /// </summary>
    public ushort nRewardAmount;
    public uint nRuby;
    public uint nFriendsCoin;
    public RES_V120_TreasureBoxOpen()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "RES_V120_TreasureBoxOpen";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        // Each term mirrors one Save call below. Adding a field needs a matching line in
        // GetLength, Save and Load at the same position.
        nLength = nLength + XDR.Translator.Serializer.GetIntLength(nErrCode);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nRewardType);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nRewardAmount);
        nLength = nLength + XDR.Translator.Serializer.GetUIntLength(nRuby);
        nLength = nLength + XDR.Translator.Serializer.GetUIntLength(nFriendsCoin);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveInt(stream, nErrCode);
        XDR.Translator.Serializer.SaveUShort(stream, nRewardType);
        XDR.Translator.Serializer.SaveUShort(stream, nRewardAmount);
        XDR.Translator.Serializer.SaveUInt(stream, nRuby);
        XDR.Translator.Serializer.SaveUInt(stream, nFriendsCoin);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatched ID throws before nErrCode or any other field is overwritten.
            if (id != nMsgID)
            {
                throw new XDR.XDRException("RES_V120_TreasureBoxOpen.Load() - Invalid message identifier");
            }
        }
        // Reads must follow Save's order exactly, because the stream carries no field names and a
        // mis-ordered read silently misassigns bytes.
        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        nRewardType = XDR.Translator.Serializer.LoadUShort(stream);
        nRewardAmount = XDR.Translator.Serializer.LoadUShort(stream);
        nRuby = XDR.Translator.Serializer.LoadUInt(stream);
        nFriendsCoin = XDR.Translator.Serializer.LoadUInt(stream);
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
