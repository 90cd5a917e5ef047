/*
 * Encodes a summary of one island, the element type of RES_TreasureIslandList.islandInfos. The
 * fields are written in this order: a signed 64-bit islandId, two UTF-8 strings, an unsigned type
 * id, an unsigned 64-bit timestamp, an unsigned member count and a signed gatherPoint. Each goes
 * through the matching serializer helper. The header is included only while the sub-message flag
 * is false. GetLength, Save and Load must list the fields identically, because the format has no
 * field tags and relies only on position.
 */
using System.IO;
using System.Net;

/// <summary>
/// 岛屿信息
/// </summary>
public sealed class XDRTreasureIslandSimpleInfo : XDR.IMessage
{

    public const int nMsgID = 151259674;
    private bool bSubMessageFlag;

    public XDRTreasureIslandSimpleInfo()
    {
        bSubMessageFlag = false;
    }

    public long islandId;
    /// <summary>
    /// ownersMid and virtualMid are both UTF-8 strings, sent back to back.
    /// </summary>
    public string ownersMid;
    public string virtualMid;
    public uint islandTypeId;
    public ulong expireTimeStamp;
    public uint currentMemberCount;
    /// <summary>
    /// The only signed 32-bit field in the body; it uses the Int helpers, while the other 32-bit
    /// fields use the UInt helpers.
    /// </summary>
    public int gatherPoint;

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
        return "XDRTreasureIslandSimpleInfo";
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
        nSize += XDR.Translator.Serializer.GetStringLength(ownersMid, "utf-8");
        nSize += XDR.Translator.Serializer.GetStringLength(virtualMid, "utf-8");
        nSize += XDR.Translator.Serializer.GetUIntLength(islandTypeId);
        nSize += XDR.Translator.Serializer.GetULongLength(expireTimeStamp);
        nSize += XDR.Translator.Serializer.GetUIntLength(currentMemberCount);
        // gatherPoint is sized with GetIntLength, matching SaveInt and LoadInt below.
        nSize += XDR.Translator.Serializer.GetIntLength(gatherPoint);


        // The header length (when present) plus the seven field lengths, in the order Save writes
        // them.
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
        // Strings are saved with the UTF-8 encoding, which Load must repeat to get the same text
        // back.
        XDR.Translator.Serializer.SaveString(stream, ownersMid, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, virtualMid, "utf-8");
        XDR.Translator.Serializer.SaveUInt(stream, islandTypeId);
        XDR.Translator.Serializer.SaveULong(stream, expireTimeStamp);
        XDR.Translator.Serializer.SaveUInt(stream, currentMemberCount);
        XDR.Translator.Serializer.SaveInt(stream, gatherPoint);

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
                throw new XDR.XDRException("XDRTreasureIslandSimpleInfo.Load() - Invalid message identifier");
            }
        }

        // 消息体信息  
        islandId = XDR.Translator.Serializer.LoadLong(stream);
        // Read immediately after islandId; moving either string in only Save or Load would shift
        // every later field.
        ownersMid = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        virtualMid = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        islandTypeId = XDR.Translator.Serializer.LoadUInt(stream);
        expireTimeStamp = XDR.Translator.Serializer.LoadULong(stream);
        currentMemberCount = XDR.Translator.Serializer.LoadUInt(stream);
        // The last field read, so it consumes the final bytes of this entry before the next list
        // item begins.
        gatherPoint = XDR.Translator.Serializer.LoadInt(stream);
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
