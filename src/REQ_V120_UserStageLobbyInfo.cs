/// <summary>
/// Encodes a request carrying userNo plus two 16-bit stage levels, nMinStageLevel and
/// nMaxStageLevel. Save and Load process the optional message-ID header, then userNo, the minimum
/// and the maximum, in that order. GetLength sums the sizes of the same items. When the sub-message
/// flag is set through SetSubMessageFlag and is true, the header is dropped from all three.
/// </summary>
public sealed class REQ_V120_UserStageLobbyInfo : XDR.IMessage
{
    public const int nMsgID = 101830506;
    private bool bSubMessageFlag;
    public long userNo;
    /// <summary>
    /// Both levels are ushort, which limits each to 0 through 65535.
    /// </summary>
    public ushort nMinStageLevel;
    public ushort nMaxStageLevel;
    public REQ_V120_UserStageLobbyInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "REQ_V120_UserStageLobbyInfo";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(userNo);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nMinStageLevel);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nMaxStageLevel);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveLong(stream, userNo);
        // The minimum is written before the maximum, and Load reads them in that same order, so
        // the two must stay in step.
        XDR.Translator.Serializer.SaveUShort(stream, nMinStageLevel);
        XDR.Translator.Serializer.SaveUShort(stream, nMaxStageLevel);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A wrong ID throws XDRException before userNo or either level is read.
            if (id != nMsgID)
            {
                throw new XDR.XDRException("REQ_V120_UserStageLobbyInfo.Load() - Invalid message identifier");
            }
        }
        userNo = XDR.Translator.Serializer.LoadLong(stream);
        nMinStageLevel = XDR.Translator.Serializer.LoadUShort(stream);
        nMaxStageLevel = XDR.Translator.Serializer.LoadUShort(stream);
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
