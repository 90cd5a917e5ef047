/// <summary>
/// Serializes a response holding a list of int popup types, lstPopupType. After the optional
/// message-ID header, Save writes the element count as a big-endian 32-bit int and then each
/// element. Load clears the list, reads the count and refills it element by element. GetLength adds
/// the same pieces, and the sub-message flag decides whether the header appears.
/// </summary>
public sealed class RES_DailyPopType : XDR.IMessage
{
    public const int nMsgID = 77736906;
    private bool bSubMessageFlag;
    public System.Collections.Generic.List<int> lstPopupType = new System.Collections.Generic.List<int>();
    public RES_DailyPopType()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "RES_DailyPopType";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        // Four bytes cover the count prefix, which Save writes as a plain int. For three elements,
        // the total is the header, plus 4, plus three GetIntLength values.
        nLength = nLength + sizeof(int);
        foreach (int nElement in lstPopupType)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nElement);
        }
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstPopupType.Count));
        foreach (int nElement in lstPopupType)
        {
            XDR.Translator.Serializer.SaveInt(stream, nElement);
        }
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new XDR.XDRException("RES_DailyPopType.Load() - Invalid message identifier");
            }
        }
        // Clearing first stops a reused object from appending to old entries. A zero or negative
        // count skips the loop and leaves the list empty.
        lstPopupType.Clear();
        int nTotalCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (var i = 0; i < nTotalCount; i++)
        {
            int nElement = XDR.Translator.Serializer.LoadInt(stream);
            lstPopupType.Add(nElement);
        }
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
