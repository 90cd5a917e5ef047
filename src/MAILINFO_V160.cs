/*
 * Reads and writes a mail record on a binary stream. It differs from MAILINFO in layout: it has no
 * nRewardCoin field, and it has a long remainTime between strFriendMid and strContents. Save, Load
 * and GetLength each walk the fields in this order, and the sub-message flag decides for all three
 * whether a big-endian message ID comes first. A stream written by one class cannot be read by the
 * other, because the field positions do not line up.
 */
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class MAILINFO_V160 : XDR.IMessage
{
    public const int nMsgID = 140066378;

    public MAILINFO_V160()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "MAILINFO_V160";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetLongLength(nMailID);
        nLength += Utils.GetIntLength(nMailType);
        nLength += Utils.GetIntLength(nEventType);
        nLength += Utils.GetIntLength(nEventSubType);
        // No reward coin is counted here, so nRewardType comes straight after nEventSubType,
        // matching Save and Load.
        nLength += Utils.GetUIntLength(nRewardType);
        nLength += Utils.GetUIntLength(nRewardAmount);
        nLength += Utils.GetStringLength(strFriendMid, "utf-8");
        // remainTime sits between the two strings, so it is read only after strFriendMid's full
        // length has been consumed.
        nLength += Utils.GetLongLength(remainTime);
        nLength += Utils.GetStringLength(strContents, "utf-8");

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        Utils.SaveLong(stream, nMailID);
        Utils.SaveInt(stream, nMailType);
        Utils.SaveInt(stream, nEventType);
        Utils.SaveInt(stream, nEventSubType);
        Utils.SaveUInt(stream, nRewardType);
        Utils.SaveUInt(stream, nRewardAmount);
        Utils.SaveString(stream, strFriendMid, "utf-8");
        Utils.SaveLong(stream, remainTime);
        Utils.SaveString(stream, strContents, "utf-8");
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // The ID is read and checked before any field. A mismatch throws XDRException and
            // leaves every field unchanged.
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("MAILINFO_V160.Load() - Invalid message identifier");
            }
        }
        nMailID = Utils.LoadLong(stream);
        nMailType = Utils.LoadInt(stream);
        nEventType = Utils.LoadInt(stream);
        nEventSubType = Utils.LoadInt(stream);
        nRewardType = Utils.LoadUInt(stream);
        nRewardAmount = Utils.LoadUInt(stream);
        strFriendMid = Utils.LoadString(stream, "utf-8");
        remainTime = Utils.LoadLong(stream);
        strContents = Utils.LoadString(stream, "utf-8");
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }

    /// <summary>
    /// This is false after construction, so the ID header is written and checked unless
    /// SetSubMessageFlag(true) is called.
    /// </summary>
    private bool bSubMessageFlag;


    public long nMailID;
    public int nMailType;
    public int nEventType;
    public int nEventSubType;
    public uint nRewardType;
    public uint nRewardAmount;
    public string strFriendMid;
    public long remainTime;
    public string strContents;

};
