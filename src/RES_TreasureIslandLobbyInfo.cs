/*
 * Encodes the lobby reply: an unsigned result code, then a map from UTF-8 strings to 64-bit
 * values, sent as a big-endian 4-byte count followed by key and value pairs. GetLength adds the
 * header (when the sub-message flag is false), the result code, 4 for the count and each pair's
 * encoded size. Save and Load use that same order. Load empties the map before refilling it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

/// <summary>
/// 获取大厅信息
/// </summary>
public sealed class RES_TreasureIslandLobbyInfo : XDR.IMessage
{

    public const int nMsgID = 83722266;
    private bool bSubMessageFlag;

    public RES_TreasureIslandLobbyInfo()
    {
        bSubMessageFlag = false;
    }

    public uint resultCode;
    /// <summary>
    /// Created with the object, so an unfilled reply still encodes as a zero count.
    /// </summary>
    public Dictionary<string, long> friendsOnIsland = new Dictionary<string, long>();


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
        return "RES_TreasureIslandLobbyInfo";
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
        // The 4 matches the raw int count Save writes. For an empty map the section is exactly 4
        // bytes; for two entries it is 4 plus two string and two long lengths.
        nSize += 4;
        foreach (KeyValuePair<string, long> entry in friendsOnIsland)
        {
            nSize += XDR.Translator.Serializer.GetStringLength(entry.Key, "utf-8");
            nSize += XDR.Translator.Serializer.GetLongLength(entry.Value);
        }


        // The total covers exactly the items Save writes.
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
        // The count is byte-swapped and written directly as 4 bytes, not through SaveInt, so it
        // stays consistent with the constant 4 in GetLength.
        stream.Write(IPAddress.HostToNetworkOrder(friendsOnIsland.Count));
        foreach (KeyValuePair<string, long> entry in friendsOnIsland)
        {
            XDR.Translator.Serializer.SaveString(stream, entry.Key, "utf-8");
            XDR.Translator.Serializer.SaveLong(stream, entry.Value);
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
                throw new XDR.XDRException("RES_TreasureIslandLobbyInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        resultCode = XDR.Translator.Serializer.LoadUInt(stream);
        // Clearing first stops a reused instance from keeping entries from an earlier read.
        friendsOnIsland.Clear();
        // A count of zero or below leaves the map empty.
        int friendsOnIslandSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int friendsOnIslandIndex = 0; friendsOnIslandIndex < friendsOnIslandSize; friendsOnIslandIndex++)
        {
            string key = XDR.Translator.Serializer.LoadString(stream, "utf-8");
            long value = XDR.Translator.Serializer.LoadLong(stream);
            // If the stream repeats a key, Dictionary.Add throws ArgumentException and the load
            // stops partway.
            friendsOnIsland.Add(key, value);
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
