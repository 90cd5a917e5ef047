/*
 * Carries two signed 32-bit values, needFriendsCoin then buyTreasureCoin, after an optional
 * big-endian message ID header. GetLength sums the serializer's int lengths for the same items
 * that Save writes and Load reads, in the same order. The header is included only while the
 * sub-message flag is false, and both ends must agree on that flag.
 */
using System.IO;
using System.Net;

/// <summary>
/// 兑换宝物界面
/// </summary>
public sealed class RES_ExchangeTreasureCoinInfo : XDR.IMessage
{

    public const int nMsgID = 140411082;
    private bool bSubMessageFlag;

    public RES_ExchangeTreasureCoinInfo()
    {
        bSubMessageFlag = false;
    }

    /// <summary>
    /// Encoded first in the body. Swapping the order of the two fields in only one of Save or Load
    /// would silently exchange their values.
    /// </summary>
    public int needFriendsCoin;
    public int buyTreasureCoin;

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
        return "RES_ExchangeTreasureCoinInfo";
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
        nSize += XDR.Translator.Serializer.GetIntLength(needFriendsCoin);
        nSize += XDR.Translator.Serializer.GetIntLength(buyTreasureCoin);

        // The header length (when present) plus two int lengths; this matches the sequence Save
        // emits.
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
        XDR.Translator.Serializer.SaveInt(stream, needFriendsCoin);
        // Written second, after needFriendsCoin; Load reads it in the same position.
        XDR.Translator.Serializer.SaveInt(stream, buyTreasureCoin);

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
                throw new XDR.XDRException("RES_ExchangeTreasureCoinInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        needFriendsCoin = XDR.Translator.Serializer.LoadInt(stream);
        // Read last, so it consumes the final int of the body.
        buyTreasureCoin = XDR.Translator.Serializer.LoadInt(stream);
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
