/*
 * Encodes a body-less request whose bytes are just the big-endian message ID, or nothing when the
 * sub-message flag is on. The length, write and read paths share that one flag, so each sees the
 * same layout. Load does nothing beyond checking the ID.
 */
using System.IO;
using System.Net;

/// <summary>
/// 获取大厅信息
/// </summary>
public sealed class REQ_TreasureIslandLobbyInfo : XDR.IMessage
{

    public const int nMsgID = 161563770;
    /// <summary>
    /// False by default, so the ID header is included. If the flag is flipped on, the encoded size
    /// drops to zero in GetLength, Save and Load together.
    /// </summary>
    private bool bSubMessageFlag;

    public REQ_TreasureIslandLobbyInfo()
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
        return "REQ_TreasureIslandLobbyInfo";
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
            if (messageId != nMsgID)
            {
                // Throws when the leading int is another message's ID; the stream has already
                // advanced past those four bytes.
                throw new XDR.XDRException("REQ_TreasureIslandLobbyInfo.Load() - Invalid message identifier");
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
