/// <summary>
/// RES_V170_EventDataSync
/// </summary>
public sealed
class RES_V170_EventDataSync : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 147556410;
   
    /// <summary>
    /// When true, Save and Load skip the leading message identifier and GetLength leaves its size
    /// out, so the writer and the reader of one stream must use the same setting.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : key=string, value=string  
    // Optional   : false  
    // Recurrence : true (dictionary)  
    // ValueEnc   : utf-8  
    public System.Collections.Generic.Dictionary<string, string> eventStatus = new System.Collections.Generic.Dictionary<string, string>();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_EventDataSync"; }
    /// <summary>
    /// Adds the optional identifier, a four-byte entry count, and the UTF-8 encoded size of every
    /// key and every value. The total has to match what Save writes byte for byte.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // eventStatus
        nLength += 4;
        foreach (System.Collections.Generic.KeyValuePair<string, string> pair in eventStatus)
        {
            nLength += XDR.Translator.Serializer.GetStringLength(pair.Key, "utf-8");
            nLength += XDR.Translator.Serializer.GetStringLength(pair.Value, "utf-8");
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // BinaryWriter writes little-endian, so swapping to network order first puts the count on
        // the wire big-endian. Each pair then follows, key before value, in the dictionary's
        // enumeration order.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(eventStatus.Count));
        foreach (System.Collections.Generic.KeyValuePair<string, string> pair in eventStatus)
        {
            XDR.Translator.Serializer.SaveString(stream, pair.Key, "utf-8");
            XDR.Translator.Serializer.SaveString(stream, pair.Value, "utf-8");
        }
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V170_EventDataSync.Load() - Invalid message identifier");
        }
        // Clearing first means a reused instance ends up with only the pairs from this read, not
        // leftovers from an earlier Load.
        eventStatus.Clear();
        // A count of zero or a negative count skips the loop, which leaves the dictionary empty.
        int nEventStatusLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nEventStatusLength; i1++)
        {
            string keyPrefix = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
            string yes = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
            // Dictionary.Add throws on a repeated key. A stream that carries the same key twice
            // therefore aborts the load, with the earlier pairs already stored.
            eventStatus.Add(keyPrefix, yes);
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
};
