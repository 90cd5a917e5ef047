/// <summary>
/// Encodes a response mapping int keys to STAGE_OPEN_PRICEINFO_LIST messages. After the optional
/// message-ID header, the map is written as a big-endian 32-bit count. The count is followed by key
/// and nested-message pairs in the dictionary's enumeration order. Load clears the map and rebuilds
/// it pair by pair, and GetLength totals the same parts. The sub-message flag governs the header
/// for all three.
/// </summary>
public sealed class RES_StageOpenPriceInfo : XDR.IMessage
{
    public const int nMsgID = 223524026;
    private bool bSubMessageFlag;
    public System.Collections.Generic.Dictionary<int, STAGE_OPEN_PRICEINFO_LIST> mapStageOpenPrice = new System.Collections.Generic.Dictionary<int,STAGE_OPEN_PRICEINFO_LIST>();
    public RES_StageOpenPriceInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "RES_StageOpenPriceInfo";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        // The count prefix takes sizeof(int), which is 4 bytes. Each pair then adds its key length
        // and the nested message's length as reported by GetMessageLength.
        nLength = nLength + sizeof(int);
        foreach (System.Collections.Generic.KeyValuePair<int,STAGE_OPEN_PRICEINFO_LIST> pair in mapStageOpenPrice)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(pair.Key);
            nLength = nLength + XDR.Translator.Serializer.GetMessageLength(pair.Value);
        }
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(mapStageOpenPrice.Count));
        foreach (System.Collections.Generic.KeyValuePair<int,STAGE_OPEN_PRICEINFO_LIST> pair in mapStageOpenPrice)
        {
            XDR.Translator.Serializer.SaveInt(stream, pair.Key);
            XDR.Translator.Serializer.SaveMessage(stream, pair.Value);
        }
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new XDR.XDRException("RES_StageOpenPriceInfo.Load() - Invalid message identifier");
            }
        }
        // The map is emptied before the count is read, so a reused instance holds only the pairs
        // from this stream.
        mapStageOpenPrice.Clear();
        int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (var i = 0; i < nCount; i++)
        {
            int nKeyElement = XDR.Translator.Serializer.LoadInt(stream);
            // Each value is loaded into a fresh instance, so no two entries share one object.
            STAGE_OPEN_PRICEINFO_LIST dataElement = new STAGE_OPEN_PRICEINFO_LIST();
            XDR.Translator.Serializer.LoadMessage(stream, dataElement);
            // Dictionary.Add throws on a repeated key, ending the load with only the earlier pairs
            // in the map.
            mapStageOpenPrice.Add(nKeyElement, dataElement);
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
