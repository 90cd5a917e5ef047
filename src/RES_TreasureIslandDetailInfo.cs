/*
 * Encodes an island detail reply: six scalar fields, then three collections, each written as a
 * big-endian 4-byte count followed by its entries. medals maps uint to uint,
 * membersLastActivityLevelId maps a UTF-8 string to a uint, and leaderBoard holds nested
 * XDRTreasureIslandRankInfo messages handled through the serializer's message helpers. GetLength
 * adds 4 for each count plus each entry's encoded size, in the order that Save writes and Load
 * reads. Load clears each collection before filling it, so a reused instance keeps no entries from
 * earlier loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public sealed class RES_TreasureIslandDetailInfo : XDR.IMessage
{

    public const int nMsgID = 22384650;
    private bool bSubMessageFlag;

    public RES_TreasureIslandDetailInfo()
    {
        bSubMessageFlag = false;
    }

    /// <summary>
    /// First body field; it precedes every other field on the wire.
    /// </summary>
    public uint resultCode;
    public long id;
    public uint islandTypeId;
    public uint currentTotalPoint;
    public ulong expireTimeStamp;
    public uint currentMemberCount;
    /// <summary>
    /// Created with the object, so GetLength and Save can enumerate it even when nothing has been
    /// added.
    /// </summary>
    public Dictionary<uint, uint> medals = new Dictionary<uint, uint>();
    public Dictionary<string, uint> membersLastActivityLevelId = new Dictionary<string, uint>();
    /// <summary>
    /// Each element is a full nested message whose own length and bytes come from
    /// XDRTreasureIslandRankInfo.
    /// </summary>
    public List<XDRTreasureIslandRankInfo> leaderBoard = new List<XDRTreasureIslandRankInfo>();


    #region IMessage Impl

    /// <summary>
    /// 获取消息号。 
    /// </summary>
    /// <returns>消息号。</returns>
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// 获取消息名称。
    /// </summary>
    /// <returns>消息名称。</returns>

    public override string GetName()
    {
        return "RES_TreasureIslandDetailInfo";
    }


    /// <summary>
    /// 获得该消息的长度，以字节计。
    /// </summary>
    /// <returns>消息长度。</returns>
    public override int GetLength()
    {
        int nSize = 0;

        // 消息头信息
        if (!bSubMessageFlag)
        {
            nSize += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }

        // 消息体信息 
        nSize += XDR.Translator.Serializer.GetUIntLength(resultCode);
        nSize += XDR.Translator.Serializer.GetLongLength(id);
        nSize += XDR.Translator.Serializer.GetUIntLength(islandTypeId);
        nSize += XDR.Translator.Serializer.GetUIntLength(currentTotalPoint);
        nSize += XDR.Translator.Serializer.GetULongLength(expireTimeStamp);
        nSize += XDR.Translator.Serializer.GetUIntLength(currentMemberCount);
        // Adds the 4-byte count that Save writes with stream.Write(int). For two medals the
        // section is 4 plus two key lengths plus two value lengths; for none it is just 4.
        nSize += 4;
        foreach (KeyValuePair<uint, uint> entry in medals)
        {
            nSize += XDR.Translator.Serializer.GetUIntLength(entry.Key);
            nSize += XDR.Translator.Serializer.GetUIntLength(entry.Value);
        }

        // Count prefix for the string-keyed map; each key then adds its UTF-8 encoded string
        // length.
        nSize += 4;
        foreach (KeyValuePair<string, uint> entry in membersLastActivityLevelId)
        {
            nSize += XDR.Translator.Serializer.GetStringLength(entry.Key, "utf-8");
            nSize += XDR.Translator.Serializer.GetUIntLength(entry.Value);
        }

        // Count prefix for leaderBoard; an empty list still costs these 4 bytes.
        nSize += 4;
        foreach (XDR.IMessage item in leaderBoard)
        {
            // The size of each rank entry comes from the serializer, which takes into account that
            // entry's own fields and nested rewards.
            nSize += XDR.Translator.Serializer.GetMessageLength(item);
        }

        return nSize;
    }


    public override void Save(BinaryWriter stream)
    {
        // 消息头信息
        if (!bSubMessageFlag)
        {
            // nMsgID要求是BigEndian，因此调用NetworkOrder进行转换
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        // 消息体信息
        XDR.Translator.Serializer.SaveUInt(stream, resultCode);
        XDR.Translator.Serializer.SaveLong(stream, id);
        XDR.Translator.Serializer.SaveUInt(stream, islandTypeId);
        XDR.Translator.Serializer.SaveUInt(stream, currentTotalPoint);
        XDR.Translator.Serializer.SaveULong(stream, expireTimeStamp);
        XDR.Translator.Serializer.SaveUInt(stream, currentMemberCount);
        // The count is byte-swapped by hand and written as a raw int rather than through SaveUInt,
        // which keeps the 4-byte size that GetLength assumes.
        stream.Write(IPAddress.HostToNetworkOrder(medals.Count));
        foreach (KeyValuePair<uint, uint> entry in medals)
        {
            XDR.Translator.Serializer.SaveUInt(stream, entry.Key);
            XDR.Translator.Serializer.SaveUInt(stream, entry.Value);
        }
        stream.Write(IPAddress.HostToNetworkOrder(membersLastActivityLevelId.Count));
        foreach (KeyValuePair<string, uint> entry in membersLastActivityLevelId)
        {
            // Keys are written as UTF-8 strings. Load decodes them with the same encoding, so the
            // names must match on both sides.
            XDR.Translator.Serializer.SaveString(stream, entry.Key, "utf-8");
            XDR.Translator.Serializer.SaveUInt(stream, entry.Value);
        }
        stream.Write(IPAddress.HostToNetworkOrder(leaderBoard.Count));
        foreach (XDR.IMessage item in leaderBoard)
        {
            // SaveMessage writes each rank entry; LoadMessage reads it back into a freshly created
            // object.
            XDR.Translator.Serializer.SaveMessage(stream, item);
        }

    }

    public override void Load(BinaryReader stream)
    {
        // 消息头信息
        if (!bSubMessageFlag)
        {
            // nMsgID要求是BigEndian，因此调用NetworkOrder进行转换
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageId != nMsgID)
            {
                throw new XDR.XDRException("RES_TreasureIslandDetailInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        resultCode = XDR.Translator.Serializer.LoadUInt(stream);
        id = XDR.Translator.Serializer.LoadLong(stream);
        islandTypeId = XDR.Translator.Serializer.LoadUInt(stream);
        currentTotalPoint = XDR.Translator.Serializer.LoadUInt(stream);
        expireTimeStamp = XDR.Translator.Serializer.LoadULong(stream);
        currentMemberCount = XDR.Translator.Serializer.LoadUInt(stream);
        // Clearing first stops entries from an earlier Load on the same instance from mixing with
        // the new ones.
        medals.Clear();
        // A count of zero or below skips the loop and leaves medals empty.
        int medalsSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int medalsIndex = 0; medalsIndex < medalsSize; medalsIndex++)
        {
            uint key = XDR.Translator.Serializer.LoadUInt(stream);
            uint value = XDR.Translator.Serializer.LoadUInt(stream);
            // Dictionary.Add throws ArgumentException if the stream repeats a key, which aborts
            // the rest of the load.
            medals.Add(key, value);
        }
        // Cleared before reading, for the same reason as medals.
        membersLastActivityLevelId.Clear();
        int membersLastActivityLevelIdSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int membersLastActivityLevelIdIndex = 0; membersLastActivityLevelIdIndex < membersLastActivityLevelIdSize; membersLastActivityLevelIdIndex++)
        {
            string key = XDR.Translator.Serializer.LoadString(stream, "utf-8");
            uint value = XDR.Translator.Serializer.LoadUInt(stream);
            // A repeated name in the stream throws ArgumentException here.
            membersLastActivityLevelId.Add(key, value);
        }
        leaderBoard.Clear();
        int leaderBoardSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int leaderBoardIndex = 0; leaderBoardIndex < leaderBoardSize; leaderBoardIndex++)
        {
            // A new object per entry, so list items never share state; LoadMessage fills it from
            // the stream.
            XDRTreasureIslandRankInfo item = new XDRTreasureIslandRankInfo();
            XDR.Translator.Serializer.LoadMessage(stream, item);
            leaderBoard.Add(item);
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
    #endregion
}
