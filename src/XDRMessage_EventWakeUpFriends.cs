/// <summary>
/// REQ_V170_WakeUpFriendsEventInfo
/// </summary>
public sealed
class REQ_V170_WakeUpFriendsEventInfo : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 223215498;
   
    /// <summary>
    /// When true, this request writes and reads nothing.
    /// </summary>
    private bool bSubMessageFlag = false;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_V170_WakeUpFriendsEventInfo"; }
    /// <summary>
    /// There are no body fields, so only the identifier contributes to the length.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        // Writing the identifier is all Save does for this request.
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("REQ_V170_WakeUpFriendsEventInfo.Load() - Invalid message identifier");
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

/// <summary>
/// RES_V170_WakeUpFriendsEventInfo
/// </summary>
public sealed
class RES_V170_WakeUpFriendsEventInfo : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 221687226;
   
    /// <summary>
    /// When true, Save and Load skip the identifier, and the body begins with the rewardOfGoals
    /// count.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : uint  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public uint currentInviteCount;

    // Type       : key=uint  
    // Optional   : false  
    // Recurrence : true (dictionary)  
    public System.Collections.Generic.Dictionary<uint, XDRFixedReward> rewardOfGoals = new System.Collections.Generic.Dictionary<uint, XDRFixedReward>();

    // Type       : XDRFixedReward
    // Optional   : false  
    // Recurrence : false  
    public XDRFixedReward defaultReward = new XDRFixedReward();

    // Type       : string  
    // Optional   : false  
    // Recurrence : true (list)  
    // Encoding   : utf-8  
    public System.Collections.Generic.List<string> alreadyInvitedFriends = new System.Collections.Generic.List<string>();

    // Type       : string  
    // Optional   : false  
    // Recurrence : true (list)  
    // Encoding   : utf-8  
    public System.Collections.Generic.List<string> recentlyActiveFriends = new System.Collections.Generic.List<string>();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_WakeUpFriendsEventInfo"; }
    /// <summary>
    /// The wire order is rewardOfGoals, currentInviteCount, defaultReward, then the two string
    /// lists, not the order the fields are declared in. The sizes are summed in that same sequence.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // rewardOfGoals
        nLength += 4;
        // Each dictionary entry adds one uint key plus the size of its reward message after the
        // four-byte count.
        foreach (System.Collections.Generic.KeyValuePair<uint, XDRFixedReward> pair in rewardOfGoals)
        {
            nLength += XDR.Translator.Serializer.GetUIntLength( pair.Key );
            nLength += XDR.Translator.Serializer.GetMessageLength( pair.Value );
        }
        // currentInviteCount comes after the whole dictionary on the wire, even though it is
        // declared first.
        nLength += XDR.Translator.Serializer.GetUIntLength( currentInviteCount );
        nLength += XDR.Translator.Serializer.GetMessageLength( defaultReward );
        // alreadyInvitedFriends
        nLength += 4;
        foreach (string str in alreadyInvitedFriends)
        {
            nLength += XDR.Translator.Serializer.GetStringLength(str, "utf-8");
        }
        // recentlyActiveFriends
        nLength += 4;
        foreach (string str in recentlyActiveFriends)
        {
            nLength += XDR.Translator.Serializer.GetStringLength(str, "utf-8");
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // The dictionary count is written first so Load knows how many key and reward pairs to
        // read.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(rewardOfGoals.Count));
        foreach (System.Collections.Generic.KeyValuePair<uint, XDRFixedReward> pair in rewardOfGoals)
        {
            XDR.Translator.Serializer.SaveUInt(stream, pair.Key);
            XDR.Translator.Serializer.SaveMessage(stream, pair.Value);
        }
        // This invite count sits after the variable-length dictionary, so its position depends on
        // the dictionary's contents.
        XDR.Translator.Serializer.SaveUInt(stream, currentInviteCount);
        XDR.Translator.Serializer.SaveMessage(stream, defaultReward);
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(alreadyInvitedFriends.Count));
        foreach (string str in alreadyInvitedFriends)
        {
            XDR.Translator.Serializer.SaveString(stream, str, "utf-8");
        }
        // Each string list gets its own count, so the reader can tell where the first list ends
        // and the second begins.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(recentlyActiveFriends.Count));
        foreach (string str in recentlyActiveFriends)
        {
            XDR.Translator.Serializer.SaveString(stream, str, "utf-8");
        }
    }

    /// <summary>
    /// Reads back in Save's order; any change to the sequence on one side must be made on both.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V170_WakeUpFriendsEventInfo.Load() - Invalid message identifier");
        }
        // The dictionary is cleared so only the entries in this stream remain.
        rewardOfGoals.Clear();
        int nRewardOfGoalsLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nRewardOfGoalsLength; i1++)
        {
            uint keyNo = XDR.Translator.Serializer.LoadUInt(stream);
            // A new reward object per key keeps the dictionary values independent. Add throws if
            // the same key appears twice.
            XDRFixedReward yes = new XDRFixedReward();
            XDR.Translator.Serializer.LoadMessage(stream, yes);
            rewardOfGoals.Add(keyNo, yes);
        }
        // Read only after all dictionary entries, matching the order used in Save.
        currentInviteCount = XDR.Translator.Serializer.LoadUInt(stream);
        // defaultReward is filled in place, so the existing object is reused rather than replaced.
        XDR.Translator.Serializer.LoadMessage(stream, defaultReward);
        alreadyInvitedFriends.Clear();
        int nAlreadyInvitedFriendsLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nAlreadyInvitedFriendsLength; i1++)
        {
            string str = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
            alreadyInvitedFriends.Add(str);
        }
        // The second list is cleared separately, and it is read only after the first list is fully
        // consumed.
        recentlyActiveFriends.Clear();
        int nRecentlyActiveFriendsLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A count of zero or below leaves recentlyActiveFriends empty.
        for(int i2 = 0; i2 < nRecentlyActiveFriendsLength; i2++)
        {
            string str = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
            recentlyActiveFriends.Add(str);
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

/// <summary>
/// REQ_V170_SendWakeUpMsgToFriend
/// </summary>
public sealed
class REQ_V170_SendWakeUpMsgToFriend : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 86381114;
   
    /// <summary>
    /// Decides whether the identifier precedes friendsMid.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : string  
    // Optional   : false  
    // Recurrence : false  
    // Encoding   : utf-8  
    public string friendsMid;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_V170_SendWakeUpMsgToFriend"; }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // The size is the identifier plus the encoded length of the single UTF-8 string.
        nLength += XDR.Translator.Serializer.GetStringLength(friendsMid, "utf-8");
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        XDR.Translator.Serializer.SaveString(stream, friendsMid, "utf-8");
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("REQ_V170_SendWakeUpMsgToFriend.Load() - Invalid message identifier");
        }
        // The string read replaces friendsMid.
        friendsMid = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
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
/// RES_V170_SendWakeUpMsgToFriend
/// </summary>
public sealed
class RES_V170_SendWakeUpMsgToFriend : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 113848090;
   
    /// <summary>
    /// When true, the body starts at resultCode with no identifier.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : int  
    // Optional   : false  
    // Recurrence : false  
    // Range      :   
    public int resultCode;

    // Type       : string  
    // Optional   : false  
    // Recurrence : false  
    // Encoding   : utf-8  
    public string friendsMid;

    // Type       : uint  
    // Optional   : false  
    // Recurrence : false  
    // Range      :   
    public uint currentInviteCount;

    // Type       : boolean  
    // Optional   : false  
    // Recurrence : false  
    // Range      :   
    public bool hasReward;

    // Type       : XDRFixedReward
    // Optional   : false  
    // Recurrence : false  
    public XDRFixedReward reward = new XDRFixedReward();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_SendWakeUpMsgToFriend"; }
    /// <summary>
    /// Five fields are summed in write order: resultCode, friendsMid, currentInviteCount, hasReward
    /// and the reward message.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        nLength += XDR.Translator.Serializer.GetIntLength( resultCode );
        nLength += XDR.Translator.Serializer.GetStringLength(friendsMid, "utf-8");
        nLength += XDR.Translator.Serializer.GetUIntLength( currentInviteCount );
        // The reward message is counted whether or not hasReward is true, matching Save, which
        // always writes it.
        nLength += XDR.Translator.Serializer.GetBooleanLength( hasReward );
        nLength += XDR.Translator.Serializer.GetMessageLength( reward );
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // Fields are written in a fixed order, and reward follows hasReward regardless of its
        // value.
        XDR.Translator.Serializer.SaveInt(stream, resultCode);
        XDR.Translator.Serializer.SaveString(stream, friendsMid, "utf-8");
        XDR.Translator.Serializer.SaveUInt(stream, currentInviteCount);
        XDR.Translator.Serializer.SaveBoolean(stream, hasReward);
        XDR.Translator.Serializer.SaveMessage(stream, reward);
    }

    /// <summary>
    /// Reads the fields in the order Save wrote them, including reward even when hasReward is
    /// false.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V170_SendWakeUpMsgToFriend.Load() - Invalid message identifier");
        }
        // The scalars and the string are overwritten, so a reused instance keeps nothing from a
        // previous load.
        resultCode = XDR.Translator.Serializer.LoadInt(stream);
        friendsMid = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
        currentInviteCount = XDR.Translator.Serializer.LoadUInt(stream);
        hasReward = XDR.Translator.Serializer.LoadBoolean(stream);
        // The reward is loaded into the existing object instead of a new one.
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

/// <summary>
/// RES_V170_NotifyWakeUpReward
/// </summary>
public sealed
class RES_V170_NotifyWakeUpReward : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 15071914;
   
    /// <summary>
    /// Controls whether the identifier leads the reward list.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : XDRFixedReward
    // Optional   : false  
    // Recurrence : true (list)  
    public System.Collections.Generic.List<XDRFixedReward> rewards = new System.Collections.Generic.List<XDRFixedReward>();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V170_NotifyWakeUpReward"; }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // rewards
        nLength += 4;
        // Adds each reward's message length after the four-byte count.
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
        // The count is written before the rewards so the reader knows how many nested messages
        // follow.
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
                throw new XDR.XDRException("RES_V170_NotifyWakeUpReward.Load() - Invalid message identifier");
        }
        // Clearing prevents rewards from an earlier load from staying in the list.
        rewards.Clear();
        int nRewardsLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nRewardsLength; i1++)
        {
            // Each entry gets its own new object, which LoadMessage fills from the stream before
            // it is appended.
            XDRFixedReward msg = new XDRFixedReward();
            XDR.Translator.Serializer.LoadMessage(stream, msg);
            rewards.Add(msg);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        // Must match on the writing and the reading side, or the reader treats the first four
        // bytes as the wrong field.
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};
