/// <summary>
/// Serializes a request containing only the 64-bit userNo, prefixed by the message ID unless the
/// sub-message flag is set. GetLength, Save and Load follow that same two-part layout, so GetLength
/// counts exactly the items Save writes.
/// </summary>
public sealed class REQ_V210_LobbyInfo : XDR.IMessage
{
    public const int nMsgID = 65046922;
    private bool bSubMessageFlag;
    public long userNo;
    public REQ_V210_LobbyInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "REQ_V210_LobbyInfo";
    }
    public override int GetLength()
    {
        int nLength = 0;
        // With the flag true, the header is not counted here, not written by Save and not expected
        // by Load.
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(userNo);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveLong(stream, userNo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // An ID from a different message type raises XDRException and leaves userNo unchanged.
            if (id != nMsgID)
            {
                throw new XDR.XDRException("REQ_V210_LobbyInfo.Load() - Invalid message identifier");
            }
        }
        userNo = XDR.Translator.Serializer.LoadLong(stream);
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
