/*
 * Encodes the island list reply: a result code, a map from UTF-8 strings to 64-bit values, and a
 * list of XDRTreasureIslandSimpleInfo messages. Each collection is sent as a big-endian 4-byte
 * count followed by its entries. The map's entries are written with the string and long helpers,
 * and the list items with SaveMessage and LoadMessage. GetLength mirrors Save exactly, adding 4
 * per count plus each entry's size. Load clears both collections before reading, so the result
 * reflects only the stream just read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

/// <summary>
/// 宝岛信息
/// </summary>
public sealed class RES_TreasureIslandList : XDR.IMessage
{

    public const int nMsgID = 155236762;
    private bool bSubMessageFlag;

    public RES_TreasureIslandList()
    {
        bSubMessageFlag = false;
    }

    public uint resultCode;
    /// <summary>
    /// Created with the object, so it is never null for GetLength or Save unless replaced; Load
    /// refills it in place.
    /// </summary>
    public Dictionary<string, long> friendsOnIsland = new Dictionary<string, long>();
    /// <summary>
    /// Each element is a nested message encoded through the serializer's message helpers.
    /// </summary>
    public List<XDRTreasureIslandSimpleInfo> islandInfos = new List<XDRTreasureIslandSimpleInfo>();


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
        return "RES_TreasureIslandList";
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
        // The 4-byte map count. With three entries the section is 4 plus three string lengths plus
        // three long lengths.
        nSize += 4;
        foreach (KeyValuePair<string, long> entry in friendsOnIsland)
        {
            nSize += XDR.Translator.Serializer.GetStringLength(entry.Key, "utf-8");
            nSize += XDR.Translator.Serializer.GetLongLength(entry.Value);
        }

        // Count prefix for islandInfos; an empty list still costs these 4 bytes.
        nSize += 4;
        foreach (XDR.IMessage item in islandInfos)
        {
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
        // The count is written big-endian as a raw int, which matches the fixed 4 that GetLength
        // adds.
        stream.Write(IPAddress.HostToNetworkOrder(friendsOnIsland.Count));
        foreach (KeyValuePair<string, long> entry in friendsOnIsland)
        {
            XDR.Translator.Serializer.SaveString(stream, entry.Key, "utf-8");
            XDR.Translator.Serializer.SaveLong(stream, entry.Value);
        }
        stream.Write(IPAddress.HostToNetworkOrder(islandInfos.Count));
        foreach (XDR.IMessage item in islandInfos)
        {
            // Each island is written as a nested message; whether it carries its own ID header
            // depends on how SaveMessage treats the item.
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
                throw new XDR.XDRException("RES_TreasureIslandList.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        resultCode = XDR.Translator.Serializer.LoadUInt(stream);
        // Clearing before reading keeps entries from a previous Load on this instance out of the
        // result.
        friendsOnIsland.Clear();
        // A count of zero or below skips the loop, so the map stays empty.
        int friendsOnIslandSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int friendsOnIslandIndex = 0; friendsOnIslandIndex < friendsOnIslandSize; friendsOnIslandIndex++)
        {
            string key = XDR.Translator.Serializer.LoadString(stream, "utf-8");
            long value = XDR.Translator.Serializer.LoadLong(stream);
            // A key that repeats in the stream makes Dictionary.Add throw ArgumentException.
            friendsOnIsland.Add(key, value);
        }
        // Cleared before reading, like friendsOnIsland.
        islandInfos.Clear();
        int islandInfosSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int islandInfosIndex = 0; islandInfosIndex < islandInfosSize; islandInfosIndex++)
        {
            // A fresh object for each entry, so reading one island cannot overwrite another
            // already added.
            XDRTreasureIslandSimpleInfo item = new XDRTreasureIslandSimpleInfo();
            XDR.Translator.Serializer.LoadMessage(stream, item);
            islandInfos.Add(item);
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
