/// <summary>
/// RES_V170_NewbieStamp
/// </summary>
public sealed
class RES_V170_NewbieStamp : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 31022154;
   
    /// <summary>
    /// Set through SetSubMessageFlag; when true, the four-byte identifier is neither counted,
    /// written nor read.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : XDRNewbieStampReward
    // Optional   : false  
    // Recurrence : true (list)  
    public System.Collections.Generic.List<XDRNewbieStampReward> rewards = new System.Collections.Generic.List<XDRNewbieStampReward>();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_NewbieStamp"; }
    /// <summary>
    /// The body is a four-byte count plus each reward's size as reported by GetMessageLength. With
    /// two rewards of lengths a and b, that is 4 + a + b, plus the identifier when the flag is off.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // rewards
        nLength += 4;
        foreach (XDR.IMessage msg in rewards)
        {
            nLength += XDR.Translator.Serializer.GetMessageLength(msg);
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // The count is written before the rewards because Load reads it first to learn how many
        // nested messages follow.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(rewards.Count));
        foreach (XDR.IMessage msg in rewards)
        {
            XDR.Translator.Serializer.SaveMessage(stream, msg);
        }
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V170_NewbieStamp.Load() - Invalid message identifier");
        }
        // Emptying the list first keeps a reused instance from appending to rewards left over from
        // a previous load.
        rewards.Clear();
        int nRewardsLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nRewardsLength; i1++)
        {
            // A new reward object is created for each entry, so list items never share state.
            // LoadMessage then fills that object from the stream.
            XDRNewbieStampReward msg = new XDRNewbieStampReward();
            XDR.Translator.Serializer.LoadMessage(stream, msg);
            rewards.Add(msg);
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
