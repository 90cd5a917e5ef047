/*
 * Defines message types that convert between public fields and a binary stream, each one a sealed
 * class following the same contract. GetLength adds up the encoded size of every field, Save
 * writes the fields to a BinaryWriter, and Load reads them back from a BinaryReader in exactly the
 * same order. Any field that is added, removed or moved must therefore change all three methods
 * together. Unless the sub-message flag is set, each message is framed by its own integer
 * identifier, written in network byte order and checked on load. Nested records and list elements
 * go through the XDR Serializer, and each list is preceded by a four-byte element count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using XDR;
using Serializer = XDR.Translator.Serializer;
    
/// <summary>
/// Holds the result of playing one level: score, medal, status flags, heart and timer values, and
/// nested ranking records. The wire order differs from the declaration order below. For example,
/// isRankingChange is declared before the friend ranking list but is written after it, so Save and
/// Load, not the field list, define the layout.
/// </summary>
public sealed class RES_V1_PlayLevelResult : XDR.IMessage
{
    /// <summary>
    /// Load rejects a stream whose leading integer is not this value, unless the sub-message flag
    /// is set.
    /// </summary>
    public const int nMsgID = 52657450;
    /// <summary>
    /// When true, GetLength, Save and Load all skip the identifier, so the encoded form starts
    /// directly at the first field.
    /// </summary>
    private bool bSubMessageFlag;

    public int nErrCode;
    public UInt16 nPlayStage;
    public UInt16 nPlayLevel;
    public UInt32 nScore;
    public Byte nMedal;
    public bool isComplete;
    public bool doRestart;
    public bool isRankingChange;
    public bool isLevelOvertaking;
    public bool isLastLevel;
    public bool isPerfectStage;
    public UInt16 nHeart;
    public UInt16 nRemainSec;
    public bool isChargeHeartAndItem;

    /// <summary>
    /// Nested objects are created up front so GetLength and Save can walk them without null checks,
    /// and Load fills these same instances in place.
    /// </summary>
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    public LEVE_PLAY_RANKING oPlayRanking = new LEVE_PLAY_RANKING();
    public LEVEL_FRIENDS_OVERTAKING oLevelOvertaking = new LEVEL_FRIENDS_OVERTAKING();
    public RANKING_SHARE_REWARD oRankingRewardInfo = new RANKING_SHARE_REWARD();

    /// <summary>
    /// Sets the flag to false, which is also the field default, so a new instance is framed with
    /// its identifier.
    /// </summary>
    public RES_V1_PlayLevelResult() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V1_PlayLevelResult"; }
    /// <summary>
    /// Mirrors Save term for term, so the total equals the bytes Save emits only as long as both
    /// walk the same fields in the same order.
    /// </summary>
    public override int GetLength()
    {
        int totalLength = 0;
        // The identifier is counted only for a top-level message, matching the conditional write
        // in Save and the conditional check in Load.
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetIntLength(nErrCode);
        totalLength += Serializer.GetUShortLength(nPlayStage);
        totalLength += Serializer.GetUShortLength(nPlayLevel);
        totalLength += Serializer.GetUIntLength(nScore);
        totalLength += Serializer.GetByteLength(nMedal);
        totalLength += Serializer.GetBooleanLength(isComplete);
        totalLength += Serializer.GetBooleanLength(doRestart);
        // Save writes the list count directly as an Int32, so its size is counted here as
        // sizeof(Int32), four bytes, rather than through the Serializer. With two ranking entries,
        // the list contributes 4 plus the two entries' own lengths.
        totalLength += sizeof(Int32);
        foreach (IMessage item in lstFriendLevelScoreRanking)
        {
            totalLength += Serializer.GetMessageLength(item);
        }
        totalLength += Serializer.GetBooleanLength(isRankingChange);
        totalLength += Serializer.GetMessageLength(oPlayRanking);
        totalLength += Serializer.GetBooleanLength(isLevelOvertaking);
        totalLength += Serializer.GetMessageLength(oLevelOvertaking);
        totalLength += Serializer.GetMessageLength(oRankingRewardInfo);
        totalLength += Serializer.GetBooleanLength(isLastLevel);
        totalLength += Serializer.GetBooleanLength(isPerfectStage);
        totalLength += Serializer.GetUShortLength(nHeart);
        totalLength += Serializer.GetUShortLength(nRemainSec);
        totalLength += Serializer.GetBooleanLength(isChargeHeartAndItem);
        return totalLength;
    }
    /// <summary>
    /// Writes the fields positionally, with no tags or names, so the reader depends entirely on
    /// this order; moving one line here without moving it in Load shifts every later field.
    /// </summary>
    public override void Save(System.IO.BinaryWriter stream)
    {
        // BinaryWriter writes integers little-endian, so HostToNetworkOrder is applied first. On a
        // little-endian host, a value 0x01020304 reaches the stream as bytes 01 02 03 04, which is
        // big-endian.
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUShort(stream, nPlayStage);
        Serializer.SaveUShort(stream, nPlayLevel);
        Serializer.SaveUInt(stream, nScore);
        Serializer.SaveByte(stream, nMedal);
        Serializer.SaveBoolean(stream, isComplete);
        Serializer.SaveBoolean(stream, doRestart);
        // The element count precedes the elements so Load knows how many entries to read; an empty
        // list writes only a count of zero.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstFriendLevelScoreRanking.Count));
        foreach (IMessage item in lstFriendLevelScoreRanking)
        {
            Serializer.SaveMessage(stream, item);
        }
        Serializer.SaveBoolean(stream, isRankingChange);
        Serializer.SaveMessage(stream, oPlayRanking);
        Serializer.SaveBoolean(stream, isLevelOvertaking);
        Serializer.SaveMessage(stream, oLevelOvertaking);
        Serializer.SaveMessage(stream, oRankingRewardInfo);
        Serializer.SaveBoolean(stream, isLastLevel);
        Serializer.SaveBoolean(stream, isPerfectStage);
        Serializer.SaveUShort(stream, nHeart);
        Serializer.SaveUShort(stream, nRemainSec);
        Serializer.SaveBoolean(stream, isChargeHeartAndItem);
    }
    /// <summary>
    /// Reads the fields back in Save's order, assigning each one as it goes. If a read throws part
    /// way through, earlier fields hold the new values and later ones keep their old values.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // The identifier is checked before any field is assigned, so a mismatch leaves the
            // object unchanged, although four bytes have already been consumed from the stream.
            if (nMessageID != nMsgID) throw new XDRException("RES_V1_PlayLevelResult.Load() - Invalid message identifier");
        }
        nErrCode = Serializer.LoadInt(stream);
        nPlayStage = Serializer.LoadUShort(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        nScore = Serializer.LoadUInt(stream);
        nMedal = Serializer.LoadByte(stream);
        isComplete = Serializer.LoadBoolean(stream);
        doRestart = Serializer.LoadBoolean(stream);
        // Clearing first makes Load on a reused instance replace the list instead of appending to
        // it.
        lstFriendLevelScoreRanking.Clear();
        // The count is read raw and converted back from network order to match Save. A count of
        // zero or a negative value skips the loop and leaves the list empty.
        int listLength12 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int index12 = 0; index12 < listLength12; index12++)
        {
            // A fresh element is created for each entry, so every list item is a separate object.
            FRIEND_LEVEL_SCORE_RANKINGINFO item12 = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, item12);
            lstFriendLevelScoreRanking.Add(item12);
        }
        isRankingChange = Serializer.LoadBoolean(stream);
        // Reads into the existing nested instance rather than replacing the reference, so code
        // holding that object sees the new values.
        Serializer.LoadMessage(stream, oPlayRanking);
        isLevelOvertaking = Serializer.LoadBoolean(stream);
        Serializer.LoadMessage(stream, oLevelOvertaking);
        Serializer.LoadMessage(stream, oRankingRewardInfo);
        isLastLevel = Serializer.LoadBoolean(stream);
        isPerfectStage = Serializer.LoadBoolean(stream);
        nHeart = Serializer.LoadUShort(stream);
        nRemainSec = Serializer.LoadUShort(stream);
        isChargeHeartAndItem = Serializer.LoadBoolean(stream);
    }
    /// <summary>
    /// The writing and reading sides must agree on this flag. If a message is saved without its
    /// identifier and loaded with the flag false, Load takes the first field's bytes as the
    /// identifier. GetLength must also see the same value as Save.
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
/// Request carrying a single user number, so its encoding is the optional identifier followed by
/// one long.
/// </summary>
public sealed class REQ_TreasureBoxOpenEnableInfo : XDR.IMessage
{
    public const int nMsgID = 119933306;
    private bool bSubMessageFlag;

    public Int64 userNo;

    public REQ_TreasureBoxOpenEnableInfo() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_TreasureBoxOpenEnableInfo"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetLongLength(userNo);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, userNo);
    }
    /// <summary>
    /// With the flag false, the leading integer must equal nMsgID, or XDRException is thrown before
    /// userNo is read.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("REQ_TreasureBoxOpenEnableInfo.Load() - Invalid message identifier");
        }
        userNo = Serializer.LoadLong(stream);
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
/// Response holding one unsigned 16-bit price, so the decoded value is always between 0 and 65535.
/// </summary>
public sealed class RES_TreasureBoxOpenEnableInfo : XDR.IMessage
{
    public const int nMsgID = 109284074;
    private bool bSubMessageFlag;

    public UInt16 nOpenPrice;

    public RES_TreasureBoxOpenEnableInfo() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_TreasureBoxOpenEnableInfo"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetUShortLength(nOpenPrice);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveUShort(stream, nOpenPrice);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("RES_TreasureBoxOpenEnableInfo.Load() - Invalid message identifier");
        }
        nOpenPrice = Serializer.LoadUShort(stream);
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
/// Has the same wire shape as REQ_TreasureBoxOpenEnableInfo, an identifier and one long, so the two
/// are distinguished on the stream only by their identifiers.
/// </summary>
public sealed class REQ_TreasureBoxOpen : XDR.IMessage
{
    public const int nMsgID = 231399130;
    private bool bSubMessageFlag;

    public Int64 nUserNo;

    public REQ_TreasureBoxOpen() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_TreasureBoxOpen"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetLongLength(nUserNo);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, nUserNo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("REQ_TreasureBoxOpen.Load() - Invalid message identifier");
        }
        nUserNo = Serializer.LoadLong(stream);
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
/// Response carrying an error code, a reward type and amount, and two unsigned 32-bit totals,
/// written in that order.
/// </summary>
public sealed class RES_TreasureBoxOpen : XDR.IMessage
{
    public const int nMsgID = 145982474;
    private bool bSubMessageFlag;

    public int nErrCode;
    public UInt16 nRewardType;
    public UInt16 nRewardAmount;
    public UInt32 nRuby;
    public UInt32 nFriendsCoin;

    public RES_TreasureBoxOpen() 
    {
        bSubMessageFlag = false;
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_TreasureBoxOpen"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetIntLength(nErrCode);
        totalLength += Serializer.GetUShortLength(nRewardType);
        totalLength += Serializer.GetUShortLength(nRewardAmount);
        totalLength += Serializer.GetUIntLength(nRuby);
        totalLength += Serializer.GetUIntLength(nFriendsCoin);
        return totalLength;
    }
    /// <summary>
    /// nRuby and nFriendsCoin are written as unsigned values, so the typed fields Load fills hold 0
    /// to 4294967295 and never a negative number.
    /// </summary>
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUShort(stream, nRewardType);
        Serializer.SaveUShort(stream, nRewardAmount);
        Serializer.SaveUInt(stream, nRuby);
        Serializer.SaveUInt(stream, nFriendsCoin);
    }
    /// <summary>
    /// Reads the five fields in the same order Save writes them; reversing the two UShort reads
    /// would swap reward type and amount without any error.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("RES_TreasureBoxOpen.Load() - Invalid message identifier");
        }
        nErrCode = Serializer.LoadInt(stream);
        nRewardType = Serializer.LoadUShort(stream);
        nRewardAmount = Serializer.LoadUShort(stream);
        nRuby = Serializer.LoadUInt(stream);
        nFriendsCoin = Serializer.LoadUInt(stream);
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
/// Request with one user number, laid out like the other single-long requests but with its own
/// identifier.
/// </summary>
public sealed class REQ_GetHeartGoodsList : XDR.IMessage
{
    public const int nMsgID = 39254074;
    private bool bSubMessageFlag;

    public Int64 userNo;

    public REQ_GetHeartGoodsList() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_GetHeartGoodsList"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetLongLength(userNo);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, userNo);
    }
    /// <summary>
    /// Reading a stream written by a different single-long request fails at the identifier check,
    /// since the payload alone cannot tell them apart.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("REQ_GetHeartGoodsList.Load() - Invalid message identifier");
        }
        userNo = Serializer.LoadLong(stream);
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
/// Response whose only payload is a counted list of HEARTGOODS entries.
/// </summary>
public sealed class RES_GetHeartGoodsList : XDR.IMessage
{
    public const int nMsgID = 267601114;
    private bool bSubMessageFlag;

    public List<HEARTGOODS> lstGoods = new List<HEARTGOODS>();

    public RES_GetHeartGoodsList() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_GetHeartGoodsList"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        // Four bytes for the count that Save writes directly. An empty list gives the identifier's
        // length plus 4, and three goods add their three lengths on top of that.
        totalLength += sizeof(Int32);
        foreach (IMessage item in lstGoods)
        {
            totalLength += Serializer.GetMessageLength(item);
        }
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // Writes the count first, in network order, then each entry through SaveMessage, matching
        // the read loop in Load.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstGoods.Count));
        foreach (IMessage item in lstGoods)
        {
            Serializer.SaveMessage(stream, item);
        }
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("RES_GetHeartGoodsList.Load() - Invalid message identifier");
        }
        // Cleared before reading so a reused response reflects only the latest stream.
        lstGoods.Clear();
        int listLength11 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int index11 = 0; index11 < listLength11; index11++)
        {
            HEARTGOODS item11 = new HEARTGOODS();
            Serializer.LoadMessage(stream, item11);
            lstGoods.Add(item11);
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
/// Request naming one mail entry by both an index and an id, alongside the user number.
/// </summary>
public sealed class REQ_ReceivePresentInMailBox : XDR.IMessage
{
    public const int nMsgID = 183375258;
    private bool bSubMessageFlag;

    public Int64 nUserNo;
    public UInt32 nMailIndex;
    public Int64 nMailID;

    public REQ_ReceivePresentInMailBox() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_ReceivePresentInMailBox"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetLongLength(nUserNo);
        totalLength += Serializer.GetUIntLength(nMailIndex);
        totalLength += Serializer.GetLongLength(nMailID);
        return totalLength;
    }
    /// <summary>
    /// The layout is long, uint, long; nMailIndex sits between the two longs on the wire as well as
    /// in the declaration.
    /// </summary>
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveUInt(stream, nMailIndex);
        Serializer.SaveLong(stream, nMailID);
    }
    /// <summary>
    /// Must read long, uint, long in that order; reading nMailID before nMailIndex would misplace
    /// twelve bytes and corrupt both values.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("REQ_ReceivePresentInMailBox.Load() - Invalid message identifier");
        }
        nUserNo = Serializer.LoadLong(stream);
        nMailIndex = Serializer.LoadUInt(stream);
        nMailID = Serializer.LoadLong(stream);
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
/// Response to receiving one mail item: an error code, two mail counters, a UTF-8 string, five
/// integer descriptors, a signed byte and a nested money record.
/// </summary>
public sealed class RES_ReceivePresentInMailBox : XDR.IMessage
{
    public const int nMsgID = 142331834;
    private bool bSubMessageFlag;

    public int nErrCode;
    public UInt32 nMailIndex;
    public UInt32 nNewMailCount;
    public String strFriendMid;
    public int nMailType;
    public int nEventType;
    public int nEventSubType;
    public int nRewardType;
    public int nRewardAmount;
    public SByte nExceedMoneyLimitType;
    public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();

    public RES_ReceivePresentInMailBox() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_ReceivePresentInMailBox"; }
    /// <summary>
    /// Mirrors Save field for field, including the encoding name passed for the string.
    /// </summary>
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetIntLength(nErrCode);
        totalLength += Serializer.GetUIntLength(nMailIndex);
        totalLength += Serializer.GetUIntLength(nNewMailCount);
        // The string is measured with the same utf-8 encoding that Save and Load use. Changing the
        // encoding name in only one place would make this length disagree with the bytes written,
        // or would misdecode characters.
        totalLength += Serializer.GetStringLength(strFriendMid, "utf-8");
        totalLength += Serializer.GetIntLength(nMailType);
        totalLength += Serializer.GetIntLength(nEventType);
        totalLength += Serializer.GetIntLength(nEventSubType);
        totalLength += Serializer.GetIntLength(nRewardType);
        totalLength += Serializer.GetIntLength(nRewardAmount);
        totalLength += Serializer.GetSByteLength(nExceedMoneyLimitType);
        totalLength += Serializer.GetMessageLength(oUserMoneyInfo);
        return totalLength;
    }
    /// <summary>
    /// Writes the nested money record last, so it always follows the signed byte.
    /// </summary>
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUInt(stream, nMailIndex);
        Serializer.SaveUInt(stream, nNewMailCount);
        Serializer.SaveString(stream, strFriendMid, "utf-8");
        Serializer.SaveInt(stream, nMailType);
        Serializer.SaveInt(stream, nEventType);
        Serializer.SaveInt(stream, nEventSubType);
        Serializer.SaveInt(stream, nRewardType);
        Serializer.SaveInt(stream, nRewardAmount);
        Serializer.SaveSByte(stream, nExceedMoneyLimitType);
        Serializer.SaveMessage(stream, oUserMoneyInfo);
    }
    /// <summary>
    /// Reads in Save's order and ends with the nested money record, which is filled in place.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("RES_ReceivePresentInMailBox.Load() - Invalid message identifier");
        }
        nErrCode = Serializer.LoadInt(stream);
        nMailIndex = Serializer.LoadUInt(stream);
        nNewMailCount = Serializer.LoadUInt(stream);
        // Decoded as utf-8 to match Save; the returned string replaces any earlier value.
        strFriendMid = Serializer.LoadString(stream, "utf-8");
        nMailType = Serializer.LoadInt(stream);
        nEventType = Serializer.LoadInt(stream);
        nEventSubType = Serializer.LoadInt(stream);
        nRewardType = Serializer.LoadInt(stream);
        nRewardAmount = Serializer.LoadInt(stream);
        nExceedMoneyLimitType = Serializer.LoadSByte(stream);
        Serializer.LoadMessage(stream, oUserMoneyInfo);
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
/// Request with only a user number; it has the same layout as REQ_MailList and the other
/// single-long requests and differs only in its identifier.
/// </summary>
public sealed class REQ_AcceptAllMailBox : XDR.IMessage
{
    public const int nMsgID = 87788186;
    private bool bSubMessageFlag;

    public Int64 nUserNo;

    public REQ_AcceptAllMailBox() 
    { 
        bSubMessageFlag = false; 
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_AcceptAllMailBox"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetLongLength(nUserNo);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, nUserNo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("REQ_AcceptAllMailBox.Load() - Invalid message identifier");
        }
        nUserNo = Serializer.LoadLong(stream);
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
/// Response carrying an error code, a signed byte and a nested money record, the same trailing pair
/// that ends RES_ReceivePresentInMailBox.
/// </summary>
public sealed class RES_AcceptAllMailBox : XDR.IMessage
{
    public const int nMsgID = 183644762;
    private bool bSubMessageFlag;

    public int nErrCode;
    public SByte nExceedMoneyLimitType;
    public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();

    public RES_AcceptAllMailBox() 
    {
        bSubMessageFlag = false;
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_AcceptAllMailBox"; }
    /// <summary>
    /// Counts the identifier, the error code, the signed byte and the nested record's length, in
    /// the order Save writes them.
    /// </summary>
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetIntLength(nErrCode);
        totalLength += Serializer.GetSByteLength(nExceedMoneyLimitType);
        totalLength += Serializer.GetMessageLength(oUserMoneyInfo);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveSByte(stream, nExceedMoneyLimitType);
        Serializer.SaveMessage(stream, oUserMoneyInfo);
    }
    /// <summary>
    /// Follows the shared framing: the identifier check first, then the fields in Save's order.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("RES_AcceptAllMailBox.Load() - Invalid message identifier");
        }
        nErrCode = Serializer.LoadInt(stream);
        nExceedMoneyLimitType = Serializer.LoadSByte(stream);
        // Fills the existing oUserMoneyInfo instance, which the field initializer makes non-null
        // on a newly built object.
        Serializer.LoadMessage(stream, oUserMoneyInfo);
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
/// Request with one user number, following the same identifier framing as the other messages.
/// </summary>
public sealed class REQ_MailList : XDR.IMessage
{
    public const int nMsgID = 262465162;
    private bool bSubMessageFlag;

    public Int64 nUserNo;

    public REQ_MailList() 
    {
        bSubMessageFlag = false;
    }

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_MailList"; }
    public override int GetLength()
    {
        int totalLength = 0;
        if (!bSubMessageFlag) totalLength += Serializer.GetIntLength(nMsgID);
        totalLength += Serializer.GetLongLength(nUserNo);
        return totalLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag) stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, nUserNo);
    }
    /// <summary>
    /// Rejects any stream whose leading integer is not this message's identifier, unless the
    /// sub-message flag is set, and only then reads the user number.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            Int32 nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID) throw new XDRException("REQ_MailList.Load() - Invalid message identifier");
        }
        nUserNo = Serializer.LoadLong(stream);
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
