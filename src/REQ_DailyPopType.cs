/// <summary>
/// Carries a single 64-bit nUserNo as a binary request message. GetLength, Save and Load walk the
/// same sequence: an optional message-ID header, then nUserNo. Because of that, GetLength counts
/// exactly the items Save writes. The private sub-message flag is false after construction and is
/// changed only through SetSubMessageFlag. It decides whether the header is present, so writer and
/// reader must agree on it.
/// </summary>
public sealed class REQ_DailyPopType : XDR.IMessage
{
    public const int nMsgID = 227781274;
    private bool bSubMessageFlag;
    public long nUserNo;
    public REQ_DailyPopType()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "REQ_DailyPopType";
    }
    public override int GetLength()
    {
        int nLength = 0;
        // The header is counted only when the flag is false; a sub-message is written and read
        // without its ID.
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + XDR.Translator.Serializer.GetLongLength(nUserNo);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveLong(stream, nUserNo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new XDR.XDRException("REQ_DailyPopType.Load() - Invalid message identifier");
            }
        }
        nUserNo = XDR.Translator.Serializer.LoadLong(stream);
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
