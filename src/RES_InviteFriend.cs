/*
 * Encodes a response made of scalar and string fields followed by a nested USER_MONEYINFO message.
 * Save writes the optional big-endian ID and then the fields. Load reads them back in the same
 * order, and GetLength adds up the same fields, the nested message included. The sub-message flag
 * controls only this message's own ID header. Any field added must appear at the same position in
 * all three methods.
 */
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class RES_InviteFriend : XDR.IMessage
{
    public const int nMsgID = 36934154;

    public RES_InviteFriend()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_InviteFriend";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetIntLength(nErrCode);
        nLength += Utils.GetUIntLength(nFriendIndex);
        nLength += Utils.GetStringLength(strFriendMid, "utf-8");
        nLength += Utils.GetUIntLength(nRewardFriendsCoin);
        // nHeart is an unsigned 16-bit value, so it ranges from 0 to 65535.
        nLength += Utils.GetUShortLength(nHeart);
        nLength += Utils.GetUIntLength(nFriendsCoin);
        // nExceedMoneyLimitType is a signed byte, so its range is -128 to 127.
        nLength += Utils.GetSByteLength(nExceedMoneyLimitType);
        // The nested message is counted last because Save writes it last.
        nLength += Utils.GetMessageLength(oUserMoneyInfo);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        Utils.SaveInt(stream, nErrCode);
        Utils.SaveUInt(stream, nFriendIndex);
        Utils.SaveString(stream, strFriendMid, "utf-8");
        Utils.SaveUInt(stream, nRewardFriendsCoin);
        Utils.SaveUShort(stream, nHeart);
        Utils.SaveUInt(stream, nFriendsCoin);
        Utils.SaveSByte(stream, nExceedMoneyLimitType);
        Utils.SaveMessage(stream, oUserMoneyInfo);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("RES_InviteFriend.Load() - Invalid message identifier");
            }
        }
        nErrCode = Utils.LoadInt(stream);
        nFriendIndex = Utils.LoadUInt(stream);
        strFriendMid = Utils.LoadString(stream, "utf-8");
        nRewardFriendsCoin = Utils.LoadUInt(stream);
        nHeart = Utils.LoadUShort(stream);
        nFriendsCoin = Utils.LoadUInt(stream);
        nExceedMoneyLimitType = Utils.LoadSByte(stream);
        // Load passes the existing oUserMoneyInfo instance instead of assigning a new one, so the
        // field must not be null when Load runs.
        Utils.LoadMessage(stream, oUserMoneyInfo);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }

    private bool bSubMessageFlag;


    public int nErrCode;
    public uint nFriendIndex;
    public string strFriendMid;
    public uint nRewardFriendsCoin;
    public ushort nHeart;
    public uint nFriendsCoin;
    public sbyte nExceedMoneyLimitType;
    /// <summary>
    /// It is created with the instance so that GetLength, Save and Load have an object to pass to
    /// the serializer without any setup.
    /// </summary>
    public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();

};
