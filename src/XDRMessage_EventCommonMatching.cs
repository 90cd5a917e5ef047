/// <summary>
/// RES_V170_EventStageJoin
/// </summary>
public sealed
class RES_V170_EventStageJoin : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 200401130;
   
    /// <summary>
    /// When true, the message identifier is omitted and the body starts directly with resultCode.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : uint  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public uint resultCode;

    // Type       : uint  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public uint myDivisionId;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_EventStageJoin"; }
    /// <summary>
    /// The body is two unsigned ints, resultCode then myDivisionId, after the optional identifier.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        nLength += XDR.Translator.Serializer.GetUIntLength( resultCode );
        nLength += XDR.Translator.Serializer.GetUIntLength( myDivisionId );
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // resultCode is written as unsigned here and read back with LoadUInt, so both sides treat
        // it as a uint.
        XDR.Translator.Serializer.SaveUInt(stream, resultCode);
        XDR.Translator.Serializer.SaveUInt(stream, myDivisionId);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V170_EventStageJoin.Load() - Invalid message identifier");
        }
        // The fields are read in the order written, resultCode before myDivisionId.
        resultCode = XDR.Translator.Serializer.LoadUInt(stream);
        myDivisionId = XDR.Translator.Serializer.LoadUInt(stream);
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

/// <summary>
/// RES_V170_EventStageRewardNotify
/// </summary>
public sealed
class RES_V170_EventStageRewardNotify : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 205972602;
   
    /// <summary>
    /// Controls whether this notification carries its own identifier ahead of the nested reward.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : XDRFixedReward
    // Optional   : false  
    // Recurrence : false  
    public XDRFixedReward reward = new XDRFixedReward();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_EventStageRewardNotify"; }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // The body is just the nested reward, sized by GetMessageLength.
        nLength += XDR.Translator.Serializer.GetMessageLength(reward);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // The reward is always written because the field is never null as initialized. Assigning
        // null to it before Save is not handled here.
        XDR.Translator.Serializer.SaveMessage(stream, reward);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V170_EventStageRewardNotify.Load() - Invalid message identifier");
        }
        // Loads into the existing reward object rather than replacing it, so any references to
        // that object now see the new values.
        XDR.Translator.Serializer.LoadMessage(stream, reward);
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
