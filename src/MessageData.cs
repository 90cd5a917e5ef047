/*
 * Defines message classes that each turn a fixed set of fields into bytes and back through the
 * IMessage members GetLength, Save and Load. Save writes an optional four-byte big-endian message
 * identifier, then each field in a fixed order through Serializer. Load reads the same order back
 * and throws XDRException when the identifier does not match. GetLength adds up the same pieces so
 * a caller can size the output. A per-object sub-message flag, set through SetSubMessageFlag,
 * drops the identifier from all three methods at once, and some classes embed others either as a
 * single nested field or as a count-prefixed list.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR.Translator;
using XDR;
/// <summary>
/// Holds a friend's ranking row: rank, score and the friend's mid string, serialized in that order
/// after the optional identifier. The order on the wire comes from the call order in Save and Load,
/// not from field declaration order or this layout attribute.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class FRIEND_LEVEL_SCORE_RANKINGINFO : IMessage
{
    /// <summary>
    /// Written ahead of the fields when the object is not a sub-message. Load compares the incoming
    /// value against it, so changing it stops data written with the old value from loading.
    /// </summary>
    public const int nMsgID = 66587034;
    /// <summary>
    /// When true, GetLength, Save and Load all skip the identifier, so the writer and the reader of
    /// one payload must agree on it. The constructor sets it to false.
    /// </summary>
    private bool bSubMessageFlag;
    public ushort nRank;
    public uint nScore;
    public string strFriendMid; //type = string
    /// <summary>
    /// Starts as a top-level message, so the identifier is included until SetSubMessageFlag(true)
    /// is called.
    /// </summary>
    public FRIEND_LEVEL_SCORE_RANKINGINFO()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "FRIEND_LEVEL_SCORE_RANKINGINFO";
    }

    /// <summary>
    /// Sums the byte counts of exactly the pieces Save writes, branching on the same flag. A field
    /// added to Save must be added here too, or a caller that sizes a buffer from this value will
    /// get the wrong size.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(FRIEND_LEVEL_SCORE_RANKINGINFO.nMsgID);
        }
        nLength += Serializer.GetUShortLength(nRank);
        nLength += Serializer.GetUIntLength(nScore);
        nLength += Serializer.GetStringLength(strFriendMid, "utf-8");
        return nLength;
    }

    /// <summary>
    /// The identifier goes through HostToNetworkOrder before BinaryWriter.Write(int), so its four
    /// bytes are big-endian on any host. The fields follow through Serializer in the order rank,
    /// score, mid.
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(FRIEND_LEVEL_SCORE_RANKINGINFO.nMsgID));
        }
        Serializer.SaveUShort(stream, nRank);
        Serializer.SaveUInt(stream, nScore);
        Serializer.SaveString(stream, strFriendMid, "utf-8");
    }

    /// <summary>
    /// The identifier check runs before any field is assigned. On a mismatch the object keeps its
    /// previous values, but four bytes of the stream have already been consumed.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // NetworkToHostOrder undoes the swap done in Save. If the payload was written with the
            // sub-message flag set, the first field's bytes land here instead, and Load throws
            // unless they happen to equal nMsgID.
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != FRIEND_LEVEL_SCORE_RANKINGINFO.nMsgID)
            {
                throw new XDRException("FRIEND_LEVEL_SCORE_RANKINGINFO.Load() - Invalid message identifier");
            }
        }
        nRank = Serializer.LoadUShort(stream);
        nScore = Serializer.LoadUInt(stream);
        strFriendMid = Serializer.LoadString(stream, "utf-8");
    }

    /// <summary>
    /// GetLength, Save and Load each read the flag when they are called, so it must be set before
    /// those calls to take effect.
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;       
    }    
}
/// <summary>
/// Pairs the user's rank and score with another user's mid, rank and score. Six fields follow the
/// optional identifier.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class LEVE_PLAY_RANKING : IMessage
{
    public const int nMsgID = 22808298;
    private bool bSubMessageFlag;
    /// <summary>
    /// Written through SaveLong and read through LoadLong, so both ends must treat it as a 64-bit
    /// value.
    /// </summary>
    public long userNo;
    public ushort rank;
    public uint score;
    public string otherUserMid; //type = string
    public ushort otherUserRank;
    public uint otherUserScore;
    public LEVE_PLAY_RANKING()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "LEVE_PLAY_RANKING";
    }

    /// <summary>
    /// Has one term per field after the optional identifier, matching Save term for term.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(LEVE_PLAY_RANKING.nMsgID);
        }
        nLength += Serializer.GetLongLength(userNo);
        nLength += Serializer.GetUShortLength(rank);
        nLength += Serializer.GetUIntLength(score);
        nLength += Serializer.GetStringLength(otherUserMid, "utf-8");
        nLength += Serializer.GetUShortLength(otherUserRank);
        nLength += Serializer.GetUIntLength(otherUserScore);
        return nLength;
    }

    /// <summary>
    /// Writes the user's own three fields first (userNo, rank, score), then the other user's mid,
    /// rank and score.
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(LEVE_PLAY_RANKING.nMsgID));
        }
        Serializer.SaveLong(stream, userNo);
        Serializer.SaveUShort(stream, rank);
        Serializer.SaveUInt(stream, score);
        Serializer.SaveString(stream, otherUserMid, "utf-8");
        Serializer.SaveUShort(stream, otherUserRank);
        Serializer.SaveUInt(stream, otherUserScore);
    }

    /// <summary>
    /// Reads the six fields in Save's order. Only the identifier is checked, so reading them in any
    /// other order would put bytes into the wrong fields without raising an error.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != LEVE_PLAY_RANKING.nMsgID)
            {
                throw new XDRException("LEVE_PLAY_RANKING.Load() - Invalid message identifier");
            }
        }
        userNo = Serializer.LoadLong(stream);
        rank = Serializer.LoadUShort(stream);
        score = Serializer.LoadUInt(stream);
        otherUserMid = Serializer.LoadString(stream, "utf-8");
        otherUserRank = Serializer.LoadUShort(stream);
        otherUserScore = Serializer.LoadUInt(stream);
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
/// <summary>
/// Carries a list of friend mid strings, encoded as a four-byte big-endian count followed by each
/// string in list order.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class LEVEL_FRIENDS_OVERTAKING : IMessage
{
    public const int nMsgID = 219793770;
    private bool bSubMessageFlag;
    /// <summary>
    /// Starts empty, so GetLength and Save can iterate it right after construction. Load clears and
    /// refills this same list instead of replacing it.
    /// </summary>
    public List<string> friendMidList = new List<string>();
    public LEVEL_FRIENDS_OVERTAKING()
    {
        bSubMessageFlag = false;
    }    

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "LEVEL_FRIENDS_OVERTAKING";
    }

    /// <summary>
    /// Example for two mids on a sub-message: the result is 4 for the count, plus GetStringLength
    /// of the first mid, plus GetStringLength of the second. A top-level message also adds
    /// GetIntLength(nMsgID).
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(LEVEL_FRIENDS_OVERTAKING.nMsgID);
        }
        // The count prefix is always four bytes, even for an empty list, because Save writes it
        // with BinaryWriter.Write(int).
        nLength += sizeof(Int32);
        foreach (string elem in friendMidList)
        {
            nLength += Serializer.GetStringLength(elem, "utf-8");
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(LEVEL_FRIENDS_OVERTAKING.nMsgID));
        }
        // The count is byte-swapped like the identifier, so a list of 2 goes out as the bytes 00
        // 00 00 02.
        stream.Write(IPAddress.HostToNetworkOrder(friendMidList.Count));
        foreach (string elem in friendMidList)
        {
            Serializer.SaveString(stream, elem, "utf-8");
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != LEVEL_FRIENDS_OVERTAKING.nMsgID)
            {
                throw new XDRException("LEVEL_FRIENDS_OVERTAKING.Load() - Invalid message identifier");
            }
        }
        // Clearing first stops a reused object from appending to the strings left by an earlier
        // Load.
        friendMidList.Clear();
        // The count is read as a signed int. Zero or a negative value skips the loop and leaves
        // the list empty.
        int FriendMidListLen = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < FriendMidListLen; ++i)
        {
            // Each string is read in sequence. If the count does not match the number of strings
            // actually written, every later read in the stream is misaligned.
            string elem = Serializer.LoadString(stream, "utf-8");
            friendMidList.Add(elem);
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
/// <summary>
/// Holds two uint fields, nCommonRewardType then nRewardAmount, after the optional identifier. The
/// same pair, with the same names, closes COMMON_PROMOTION_ACHIVEMENT.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class RANKING_SHARE_REWARD : IMessage
{
    public const int nMsgID = 117506858;
    private bool bSubMessageFlag;
    public uint nCommonRewardType;
    public uint nRewardAmount;
    public RANKING_SHARE_REWARD()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RANKING_SHARE_REWARD";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RANKING_SHARE_REWARD.nMsgID);
        }
        nLength += Serializer.GetUIntLength(nCommonRewardType);
        nLength += Serializer.GetUIntLength(nRewardAmount);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(RANKING_SHARE_REWARD.nMsgID));
        }
        Serializer.SaveUInt(stream, nCommonRewardType);
        Serializer.SaveUInt(stream, nRewardAmount);
    }

    /// <summary>
    /// A top-level payload must start with this class's own identifier. Data that was written by
    /// another class with the same field shape is still rejected here.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != RANKING_SHARE_REWARD.nMsgID)
            {
                throw new XDRException("RANKING_SHARE_REWARD.Load() - Invalid message identifier");
            }
        }
        nCommonRewardType = Serializer.LoadUInt(stream);
        nRewardAmount = Serializer.LoadUInt(stream);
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
/// <summary>
/// Holds two uints, nItemCode then nItemCount. HEARTITEM has the same shape but a different
/// identifier, so as top-level messages neither class's Load accepts the other's payload.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class RUBYITEM : IMessage
{
    public const int nMsgID = 73898170;
    private bool bSubMessageFlag;
    public uint nItemCode;
    public uint nItemCount;
    public RUBYITEM()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RUBYITEM";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RUBYITEM.nMsgID);
        }
        nLength += Serializer.GetUIntLength(nItemCode);
        nLength += Serializer.GetUIntLength(nItemCount);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(RUBYITEM.nMsgID));
        }
        Serializer.SaveUInt(stream, nItemCode);
        Serializer.SaveUInt(stream, nItemCount);
    }

    /// <summary>
    /// After the identifier check, reads code then count in the order Save wrote them.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != RUBYITEM.nMsgID)
            {
                throw new XDRException("RUBYITEM.Load() - Invalid message identifier");
            }
        }
        nItemCode = Serializer.LoadUInt(stream);
        nItemCount = Serializer.LoadUInt(stream);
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
/// <summary>
/// Uses the same field layout as RUBYITEM, and as a top-level message only its own nMsgID is
/// accepted. HEARTGOODS embeds one instance of this class.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class HEARTITEM : IMessage
{
    public const int nMsgID = 29581706;
    private bool bSubMessageFlag;
    public uint nItemCode;
    public uint nItemCount;
    public HEARTITEM()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "HEARTITEM";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(HEARTITEM.nMsgID);
        }
        nLength += Serializer.GetUIntLength(nItemCode);
        nLength += Serializer.GetUIntLength(nItemCount);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(HEARTITEM.nMsgID));
        }
        Serializer.SaveUInt(stream, nItemCode);
        Serializer.SaveUInt(stream, nItemCount);
    }

    /// <summary>
    /// Also runs through Serializer.LoadMessage when HEARTGOODS loads its nested item, so the flag
    /// on the nested instance decides whether an identifier is expected there.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != HEARTITEM.nMsgID)
            {
                throw new XDRException("HEARTITEM.Load() - Invalid message identifier");
            }
        }
        nItemCode = Serializer.LoadUInt(stream);
        nItemCount = Serializer.LoadUInt(stream);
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
/// <summary>
/// Holds a goods number and price followed by an embedded HEARTITEM. The nested item is written
/// through Serializer.SaveMessage and read through Serializer.LoadMessage.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class HEARTGOODS : IMessage
{
    public const int nMsgID = 91272714;
    private bool bSubMessageFlag;
    public uint nGoodsNo;
    public uint nGoodsPrice;
    /// <summary>
    /// Created along with the object and never reassigned by Load, so Save and GetLength can rely
    /// on it being present after construction.
    /// </summary>
    public HEARTITEM oItemInfo  = new HEARTITEM(); //type = HEARTITEM
    public HEARTGOODS()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "HEARTGOODS";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(HEARTGOODS.nMsgID);
        }
        nLength += Serializer.GetUIntLength(nGoodsNo);
        nLength += Serializer.GetUIntLength(nGoodsPrice);
        // The nested size comes from GetMessageLength, which is paired with SaveMessage in Save.
        // This term must count whatever SaveMessage writes for the item.
        nLength += Serializer.GetMessageLength(oItemInfo);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(HEARTGOODS.nMsgID));
        }
        Serializer.SaveUInt(stream, nGoodsNo);
        Serializer.SaveUInt(stream, nGoodsPrice);
        Serializer.SaveMessage(stream, oItemInfo);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != HEARTGOODS.nMsgID)
            {
                throw new XDRException("HEARTGOODS.Load() - Invalid message identifier");
            }
        }
        nGoodsNo = Serializer.LoadUInt(stream);
        nGoodsPrice = Serializer.LoadUInt(stream);
        // The field is passed by value and not reassigned, so any loaded data goes into the
        // existing HEARTITEM instance. Other references to that instance see the new values.
        Serializer.LoadMessage(stream, oItemInfo);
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
/// <summary>
/// Holds one goal row: event id string, goal, achieved count, then a reward type and amount, in
/// that order. COMMON_PROMOTION_MASTER keeps a list of these and writes each one with SaveMessage.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class COMMON_PROMOTION_ACHIVEMENT : IMessage
{
    public const int nMsgID = 20761002;
    private bool bSubMessageFlag;
    public string strEvtID; //type = string
    public uint nGoal;
    public uint nAchive;
    public uint nCommonRewardType;
    public uint nRewardAmount;
    public COMMON_PROMOTION_ACHIVEMENT()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "COMMON_PROMOTION_ACHIVEMENT";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(COMMON_PROMOTION_ACHIVEMENT.nMsgID);
        }
        // The string term comes first to match Save, where strEvtID is the first field after the
        // identifier.
        nLength += Serializer.GetStringLength(strEvtID, "utf-8");
        nLength += Serializer.GetUIntLength(nGoal);
        nLength += Serializer.GetUIntLength(nAchive);
        nLength += Serializer.GetUIntLength(nCommonRewardType);
        nLength += Serializer.GetUIntLength(nRewardAmount);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(COMMON_PROMOTION_ACHIVEMENT.nMsgID));
        }
        Serializer.SaveString(stream, strEvtID, "utf-8");
        Serializer.SaveUInt(stream, nGoal);
        Serializer.SaveUInt(stream, nAchive);
        Serializer.SaveUInt(stream, nCommonRewardType);
        Serializer.SaveUInt(stream, nRewardAmount);
    }

    /// <summary>
    /// Reads the string and then the four uints. Because the string is variable-length, a wrong
    /// read here shifts all four numbers that follow.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != COMMON_PROMOTION_ACHIVEMENT.nMsgID)
            {
                throw new XDRException("COMMON_PROMOTION_ACHIVEMENT.Load() - Invalid message identifier");
            }
        }
        strEvtID = Serializer.LoadString(stream, "utf-8");
        nGoal = Serializer.LoadUInt(stream);
        nAchive = Serializer.LoadUInt(stream);
        nCommonRewardType = Serializer.LoadUInt(stream);
        nRewardAmount = Serializer.LoadUInt(stream);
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
/// <summary>
/// Holds an event header (open flag, start value, end value) followed by a count-prefixed list of
/// COMMON_PROMOTION_ACHIVEMENT entries.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class COMMON_PROMOTION_MASTER : IMessage
{
    public const int nMsgID = 142786570;
    private bool bSubMessageFlag;
    public bool isEventOpen;
    public uint nEvtStartTime;
    public uint nEvtEndTime;
    /// <summary>
    /// Starts empty. Load clears it and rebuilds it with new entries.
    /// </summary>
    public List<COMMON_PROMOTION_ACHIVEMENT> evtAchiveReward = new List<COMMON_PROMOTION_ACHIVEMENT>();
    public COMMON_PROMOTION_MASTER()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "COMMON_PROMOTION_MASTER";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(COMMON_PROMOTION_MASTER.nMsgID);
        }
        nLength += Serializer.GetBooleanLength(isEventOpen);
        nLength += Serializer.GetUIntLength(nEvtStartTime);
        nLength += Serializer.GetUIntLength(nEvtEndTime);
        // Counts four bytes for the element count that Save writes, whatever the list length. An
        // empty list still costs these four bytes.
        nLength += sizeof(Int32);
        foreach (COMMON_PROMOTION_ACHIVEMENT elem in evtAchiveReward)
        {
            // Each element adds its GetMessageLength, so three entries add three such terms after
            // the four-byte count.
            nLength += Serializer.GetMessageLength(elem);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(COMMON_PROMOTION_MASTER.nMsgID));
        }
        Serializer.SaveBoolean(stream, isEventOpen);
        Serializer.SaveUInt(stream, nEvtStartTime);
        Serializer.SaveUInt(stream, nEvtEndTime);
        // The count is written big-endian before the elements so that Load knows how many nested
        // messages to read.
        stream.Write(IPAddress.HostToNetworkOrder(evtAchiveReward.Count));
        foreach (COMMON_PROMOTION_ACHIVEMENT elem in evtAchiveReward)
        {
            Serializer.SaveMessage(stream, elem);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != COMMON_PROMOTION_MASTER.nMsgID)
            {
                throw new XDRException("COMMON_PROMOTION_MASTER.Load() - Invalid message identifier");
            }
        }
        isEventOpen = Serializer.LoadBoolean(stream);
        nEvtStartTime = Serializer.LoadUInt(stream);
        nEvtEndTime = Serializer.LoadUInt(stream);
        // Clearing first stops a repeated Load on the same object from keeping entries from the
        // previous payload.
        evtAchiveReward.Clear();
        // Zero or a negative count skips the loop and leaves the list empty. The header fields
        // read above keep their newly loaded values either way.
        int evtAchiveRewardLen = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < evtAchiveRewardLen; ++i)
        {
            // Each element gets a new instance, so entries in the rebuilt list share no state with
            // each other or with entries from an earlier Load.
            COMMON_PROMOTION_ACHIVEMENT elem = new COMMON_PROMOTION_ACHIVEMENT();
            Serializer.LoadMessage(stream, elem);
            evtAchiveReward.Add(elem);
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
/// <summary>
/// Holds a goods record with nine fields. After the optional identifier they are serialized as
/// product id, goods number, amount, USD price, JPY price, discount ratio, discount flag, bonus
/// count and goods name.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class RUBYGOODS : IMessage
{
    public const int nMsgID = 203524250;
    private bool bSubMessageFlag;
    public string productId; //type = string
    public uint nGoodsNo;
    public uint nGoodsAmount;
    /// <summary>
    /// Declared as double and passed through SaveDouble, LoadDouble and GetDoubleLength, so this
    /// field carries a floating-point value on the wire.
    /// </summary>
    public double nGoodsPriceUSD;
    public uint nGoodsPriceJPY;
    public uint nGoodsDiscountRatio;
    public bool isGoodsDiscount;
    public ushort nBonusItemCount;
    public string strGoodsName; //type = string
    public RUBYGOODS()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RUBYGOODS";
    }

    /// <summary>
    /// Has nine terms after the optional identifier, one for each Serializer call in Save. Both
    /// strings are measured as UTF-8 to match how they are written.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RUBYGOODS.nMsgID);
        }
        nLength += Serializer.GetStringLength(productId, "utf-8");
        nLength += Serializer.GetUIntLength(nGoodsNo);
        nLength += Serializer.GetUIntLength(nGoodsAmount);
        nLength += Serializer.GetDoubleLength(nGoodsPriceUSD);
        nLength += Serializer.GetUIntLength(nGoodsPriceJPY);
        nLength += Serializer.GetUIntLength(nGoodsDiscountRatio);
        nLength += Serializer.GetBooleanLength(isGoodsDiscount);
        nLength += Serializer.GetUShortLength(nBonusItemCount);
        nLength += Serializer.GetStringLength(strGoodsName, "utf-8");
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(RUBYGOODS.nMsgID));
        }
        Serializer.SaveString(stream, productId, "utf-8");
        Serializer.SaveUInt(stream, nGoodsNo);
        Serializer.SaveUInt(stream, nGoodsAmount);
        Serializer.SaveDouble(stream, nGoodsPriceUSD);
        Serializer.SaveUInt(stream, nGoodsPriceJPY);
        Serializer.SaveUInt(stream, nGoodsDiscountRatio);
        Serializer.SaveBoolean(stream, isGoodsDiscount);
        Serializer.SaveUShort(stream, nBonusItemCount);
        Serializer.SaveString(stream, strGoodsName, "utf-8");
    }

    /// <summary>
    /// Reads the nine fields in Save's order. The two strings sit at the first and last positions,
    /// so the fixed-size fields between them start right after productId's bytes.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != RUBYGOODS.nMsgID)
            {
                throw new XDRException("RUBYGOODS.Load() - Invalid message identifier");
            }
        }
        productId = Serializer.LoadString(stream, "utf-8");
        nGoodsNo = Serializer.LoadUInt(stream);
        nGoodsAmount = Serializer.LoadUInt(stream);
        nGoodsPriceUSD = Serializer.LoadDouble(stream);
        nGoodsPriceJPY = Serializer.LoadUInt(stream);
        nGoodsDiscountRatio = Serializer.LoadUInt(stream);
        isGoodsDiscount = Serializer.LoadBoolean(stream);
        nBonusItemCount = Serializer.LoadUShort(stream);
        strGoodsName = Serializer.LoadString(stream, "utf-8");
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
/// <summary>
/// Holds a reward type and amount pair of uints. StampReward embeds one instance.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class Reward : IMessage
{
    public const int nMsgID = 190400746;
    private bool bSubMessageFlag;
    public uint rewardType;
    public uint rewardAmount;
    public Reward()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "Reward";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(Reward.nMsgID);
        }
        nLength += Serializer.GetUIntLength(rewardType);
        nLength += Serializer.GetUIntLength(rewardAmount);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(Reward.nMsgID));
        }
        Serializer.SaveUInt(stream, rewardType);
        Serializer.SaveUInt(stream, rewardAmount);
    }

    /// <summary>
    /// Accepts only this class's identifier when loaded as a top-level message. The nested copy
    /// inside StampReward is read through Serializer.LoadMessage instead.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != Reward.nMsgID)
            {
                throw new XDRException("Reward.Load() - Invalid message identifier");
            }
        }
        rewardType = Serializer.LoadUInt(stream);
        rewardAmount = Serializer.LoadUInt(stream);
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
/// <summary>
/// Holds a received flag followed by an embedded Reward, serialized in that order.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class StampReward : IMessage
{
    public const int nMsgID = 136754778;
    private bool bSubMessageFlag;
    public bool isReceived;
    /// <summary>
    /// Created with the object and passed to LoadMessage rather than replaced, so Load fills this
    /// same Reward instance.
    /// </summary>
    public Reward reward = new Reward(); //type = Reward
    public StampReward()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "StampReward";
    }

    /// <summary>
    /// Adds the boolean term and the nested reward's GetMessageLength, which matches the
    /// SaveBoolean and SaveMessage calls in Save.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(StampReward.nMsgID);
        }
        nLength += Serializer.GetBooleanLength(isReceived);
        nLength += Serializer.GetMessageLength(reward);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(StampReward.nMsgID));
        }
        Serializer.SaveBoolean(stream, isReceived);
        Serializer.SaveMessage(stream, reward);
    }

    /// <summary>
    /// Reads the flag before the nested reward, the same order in which Save wrote them.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != StampReward.nMsgID)
            {
                throw new XDRException("StampReward.Load() - Invalid message identifier");
            }
        }
        isReceived = Serializer.LoadBoolean(stream);
        Serializer.LoadMessage(stream, reward);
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
/// <summary>
/// Holds two signed ints, id and salePrice, written with SaveInt. Unlike HEARTGOODS it carries no
/// nested item.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class HeartGoods_V130 : IMessage
{
    public const int nMsgID = 105124506;
    private bool bSubMessageFlag;
    public int id;
    public int salePrice;
    public HeartGoods_V130()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "HeartGoods_V130";
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(HeartGoods_V130.nMsgID);
        }
        // Both fields are signed, so their sizes come from GetIntLength, the same method used for
        // the identifier.
        nLength += Serializer.GetIntLength(id);
        nLength += Serializer.GetIntLength(salePrice);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(HeartGoods_V130.nMsgID));
        }
        Serializer.SaveInt(stream, id);
        Serializer.SaveInt(stream, salePrice);
    }

    /// <summary>
    /// Reads id and then salePrice with LoadInt, the counterpart of SaveInt in Save.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != HeartGoods_V130.nMsgID)
            {
                throw new XDRException("HeartGoods_V130.Load() - Invalid message identifier");
            }
        }
        id = Serializer.LoadInt(stream);
        salePrice = Serializer.LoadInt(stream);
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
/// <summary>
/// Holds a name and a value as UTF-8 strings. The value stays as text, so any conversion to a
/// number or another type happens outside these methods.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public sealed class GameConstValue : IMessage
{
    public const int nMsgID = 180784010;
    private bool bSubMessageFlag;
    public string name; //type = string
    public string value; //type = string
    public GameConstValue()
    {
        bSubMessageFlag = false;
    }    


    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "GameConstValue";
    }

    /// <summary>
    /// Has two UTF-8 string terms after the optional identifier, so the length depends on the
    /// encoded size of both strings.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(GameConstValue.nMsgID);
        }
        nLength += Serializer.GetStringLength(name, "utf-8");
        nLength += Serializer.GetStringLength(value, "utf-8");
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(GameConstValue.nMsgID));
        }
        Serializer.SaveString(stream, name, "utf-8");
        Serializer.SaveString(stream, value, "utf-8");
    }

    /// <summary>
    /// Reads name before value, the same order Save used. Swapping them would exchange the two
    /// strings silently, since both have the same encoding.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsg != GameConstValue.nMsgID)
            {
                throw new XDRException("GameConstValue.Load() - Invalid message identifier");
            }
        }
        name = Serializer.LoadString(stream, "utf-8");
        value = Serializer.LoadString(stream, "utf-8");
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
