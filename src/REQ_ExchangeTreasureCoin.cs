/*
 * Encodes a request that has no body: its whole wire form is the message ID, written as a
 * big-endian 32-bit header unless the sub-message flag is set, in which case the message encodes
 * to zero bytes. GetLength, Save and Load all test the same flag, so they agree on whether that
 * header is present.
 */
using System.IO;
using System.Net;

/// <summary>
/// 兑换宝物货币
/// </summary>
public sealed class REQ_ExchangeTreasureCoin : XDR.IMessage
{

    public const int nMsgID = 206873658;
    /// <summary>
    /// When true, GetLength, Save and Load all skip the ID header. The reader's flag must match the
    /// writer's, or the bytes will be misread.
    /// </summary>
    private bool bSubMessageFlag;

    public REQ_ExchangeTreasureCoin()
    {
        bSubMessageFlag = false;
    }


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
        return "REQ_ExchangeTreasureCoin";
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

    }

    public override void Load(BinaryReader stream)
    {
        // 消息头信息
        if (!bSubMessageFlag)
        {
            // nMsgID要求是BigEndian，因此调用NetworkOrder进行转换
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatched ID throws after the four header bytes have already been consumed from
            // the stream.
            if (messageId != nMsgID)
            {
                throw new XDR.XDRException("REQ_ExchangeTreasureCoin.Load() - Invalid message identifier");
            }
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
