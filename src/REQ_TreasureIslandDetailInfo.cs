/*
 * Encodes a request that carries one 64-bit island identifier: an optional big-endian message ID
 * header, followed by islandId written and read through the XDR serializer's long helpers.
 * GetLength, Save and Load walk the same two parts in the same order. The header is present only
 * while the sub-message flag is false.
 */
using System.IO;
using System.Net;

/// <summary>
/// 岛屿详情
/// </summary>
public sealed class REQ_TreasureIslandDetailInfo : XDR.IMessage
{

    public const int nMsgID = 5534778;
    private bool bSubMessageFlag;

    public REQ_TreasureIslandDetailInfo()
    {
        bSubMessageFlag = false;
    }

    /// <summary>
    /// The only body field. It is sent as given, and Load overwrites it only after the ID check
    /// passes, so a rejected stream leaves the previous value in place.
    /// </summary>
    public long islandId;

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
        return "REQ_TreasureIslandDetailInfo";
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
        nSize += XDR.Translator.Serializer.GetLongLength(islandId);

        // Save writes exactly these two items, the header when the flag is false and then the
        // long, so this total matches the bytes Save produces.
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
        XDR.Translator.Serializer.SaveLong(stream, islandId);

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
                throw new XDR.XDRException("REQ_TreasureIslandDetailInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        islandId = XDR.Translator.Serializer.LoadLong(stream);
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
