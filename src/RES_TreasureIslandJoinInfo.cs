/*
 * Carries the result of joining an island: a signed 64-bit island id, a boolean and an unsigned
 * 64-bit timestamp, after an optional big-endian message ID header. Each field goes through the
 * matching XDR serializer helper for length, save and load, and all three methods use the same
 * order. The header is present only while the sub-message flag is false.
 */
using System.IO;
using System.Net;

/// <summary>
/// 新加入岛屿
/// </summary>
public sealed class RES_TreasureIslandJoinInfo : XDR.IMessage
{

    public const int nMsgID = 28711306;
    private bool bSubMessageFlag;

    public RES_TreasureIslandJoinInfo()
    {
        bSubMessageFlag = false;
    }

    /// <summary>
    /// The three body fields are encoded in declaration order: long, boolean, ulong.
    /// </summary>
    public long joinedIslandId;
    public bool isFinished;
    public ulong expireTimeStamp;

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
        return "RES_TreasureIslandJoinInfo";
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
        nSize += XDR.Translator.Serializer.GetLongLength(joinedIslandId);
        // The byte size of the boolean is taken from the serializer instead of a fixed number, so
        // this sum follows however SaveBoolean encodes it.
        nSize += XDR.Translator.Serializer.GetBooleanLength(isFinished);
        nSize += XDR.Translator.Serializer.GetULongLength(expireTimeStamp);

        // Equals the header length (when the flag is false) plus the long, boolean and ulong
        // lengths.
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
        XDR.Translator.Serializer.SaveLong(stream, joinedIslandId);
        // Written between the two 64-bit fields; Load reads it in the same slot.
        XDR.Translator.Serializer.SaveBoolean(stream, isFinished);
        XDR.Translator.Serializer.SaveULong(stream, expireTimeStamp);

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
                throw new XDR.XDRException("RES_TreasureIslandJoinInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        joinedIslandId = XDR.Translator.Serializer.LoadLong(stream);
        // Read in the same order Save wrote it, so the ulong that follows lines up.
        isFinished = XDR.Translator.Serializer.LoadBoolean(stream);
        expireTimeStamp = XDR.Translator.Serializer.LoadULong(stream);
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
