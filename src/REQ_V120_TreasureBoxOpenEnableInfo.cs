/// <summary>
/// Serializes a request whose only payload is the 64-bit userNo. GetLength, Save and Load share one
/// layout: the message-ID header, present only while the sub-message flag is false, then userNo.
/// </summary>
public sealed class REQ_V120_TreasureBoxOpenEnableInfo : XDR.IMessage
{
    public const int nMsgID = 245286106;
    private bool bSubMessageFlag;
    public long userNo;
    public REQ_V120_TreasureBoxOpenEnableInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "REQ_V120_TreasureBoxOpenEnableInfo";
    }
    public override int GetLength()
    {
        int nLength = 0;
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
            // On little-endian hosts, HostToNetworkOrder reverses the bytes. BinaryWriter's
            // little-endian write then puts the ID on the stream most significant byte first.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveLong(stream, userNo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // Load rejects any other message type here, throwing before userNo is touched.
            if (id != nMsgID)
            {
                throw new XDR.XDRException("REQ_V120_TreasureBoxOpenEnableInfo.Load() - Invalid message identifier");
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
