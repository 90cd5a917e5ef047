/*
 * Encodes one leaderboard row, the element type of RES_TreasureIslandDetailInfo.leaderBoard. It
 * writes rank, point, two UTF-8 strings, coin, then a list of XDRFixedReward messages as a
 * big-endian 4-byte count followed by each reward through the serializer's message helpers.
 * GetLength, Save and Load follow that order. Like every message here, the ID header is skipped
 * when the sub-message flag is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public sealed class XDRTreasureIslandRankInfo : XDR.IMessage
{

    public const int nMsgID = 20320714;
    private bool bSubMessageFlag;
    public XDRTreasureIslandRankInfo()
    {
        bSubMessageFlag = false;
    }

    public uint rank;
    public uint point;
    /// <summary>
    /// mid and virtualMid are encoded as UTF-8 strings, in that order.
    /// </summary>
    public string mid;
    public string virtualMid;
    public uint coin;
    /// <summary>
    /// Created with the object and cleared at the start of each reward load; each item is a nested
    /// message.
    /// </summary>
    public List<XDRFixedReward> rewards = new List<XDRFixedReward>();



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
        return "XDRTreasureIslandRankInfo";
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
        nSize += XDR.Translator.Serializer.GetUIntLength(rank);
        nSize += XDR.Translator.Serializer.GetUIntLength(point);
        nSize += XDR.Translator.Serializer.GetStringLength(mid, "utf-8");
        nSize += XDR.Translator.Serializer.GetStringLength(virtualMid, "utf-8");
        nSize += XDR.Translator.Serializer.GetUIntLength(coin);
        // The 4-byte reward count. With two rewards the tail is 4 plus the two rewards' message
        // lengths; with none it is just 4.
        nSize += 4;
        foreach (XDR.IMessage item in rewards)
        {
            nSize += XDR.Translator.Serializer.GetMessageLength(item);
        }

        // The sum is built from the same items, in the same order, that Save writes.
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
        XDR.Translator.Serializer.SaveUInt(stream, rank);
        XDR.Translator.Serializer.SaveUInt(stream, point);
        XDR.Translator.Serializer.SaveString(stream, mid, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, virtualMid, "utf-8");
        XDR.Translator.Serializer.SaveUInt(stream, coin);
        // The count is written big-endian as a raw int, matching the fixed 4 in GetLength.
        stream.Write(IPAddress.HostToNetworkOrder(rewards.Count));
        foreach (XDR.IMessage item in rewards)
        {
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
                throw new XDR.XDRException("XDRTreasureIslandRankInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        rank = XDR.Translator.Serializer.LoadUInt(stream);
        point = XDR.Translator.Serializer.LoadUInt(stream);
        // The strings are read in the order Save wrote them: mid first, then virtualMid.
        mid = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        virtualMid = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        coin = XDR.Translator.Serializer.LoadUInt(stream);
        // Clearing first stops rewards from an earlier Load on this instance from staying in the
        // list.
        rewards.Clear();
        // A count of zero or below skips the loop, leaving rewards empty.
        int rewardsSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int rewardsIndex = 0; rewardsIndex < rewardsSize; rewardsIndex++)
        {
            // A new reward object per entry, filled by LoadMessage and then appended.
            XDRFixedReward item = new XDRFixedReward();
            XDR.Translator.Serializer.LoadMessage(stream, item);
            rewards.Add(item);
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
