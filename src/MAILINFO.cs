/*
 * Reads and writes one mail record on a binary stream as a fixed sequence of fields. Save writes
 * an optional message ID header and then the fields. Load reads them back in the same order, and
 * GetLength predicts how many bytes Save would write. All three must list the same fields, in the
 * same order and with the same encodings, or every field after the first difference is misread.
 * The sub-message flag decides for all three whether the ID header is present.
 */
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class MAILINFO : XDR.IMessage
{
    public const int nMsgID = 166059690;

    public MAILINFO()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "MAILINFO";
    }

    public override int GetLength()
    {
        int nLength = 0;

        // The ID header is counted only when the sub-message flag is clear, which matches the same
        // test in Save and Load.
        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetLongLength(nMailID);
        nLength += Utils.GetIntLength(nMailType);
        nLength += Utils.GetIntLength(nEventType);
        nLength += Utils.GetIntLength(nEventSubType);
        nLength += Utils.GetUIntLength(nRewardCoin);
        nLength += Utils.GetUIntLength(nRewardType);
        nLength += Utils.GetUIntLength(nRewardAmount);
        nLength += Utils.GetStringLength(strFriendMid, "utf-8");
        nLength += Utils.GetStringLength(strContents, "utf-8");

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            // HostToNetworkOrder writes the ID in big-endian order, and Load undoes this with
            // NetworkToHostOrder before comparing.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        Utils.SaveLong(stream, nMailID);
        Utils.SaveInt(stream, nMailType);
        Utils.SaveInt(stream, nEventType);
        Utils.SaveInt(stream, nEventSubType);
        Utils.SaveUInt(stream, nRewardCoin);
        Utils.SaveUInt(stream, nRewardType);
        Utils.SaveUInt(stream, nRewardAmount);
        // GetLength, Save and Load all give the strings the utf-8 encoding. Changing it in one
        // place only would misreport lengths or garble the text on read.
        Utils.SaveString(stream, strFriendMid, "utf-8");
        Utils.SaveString(stream, strContents, "utf-8");
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatched ID throws before any field is assigned, so the object keeps its earlier
            // field values.
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("MAILINFO.Load() - Invalid message identifier");
            }
        }
        nMailID = Utils.LoadLong(stream);
        nMailType = Utils.LoadInt(stream);
        nEventType = Utils.LoadInt(stream);
        nEventSubType = Utils.LoadInt(stream);
        nRewardCoin = Utils.LoadUInt(stream);
        nRewardType = Utils.LoadUInt(stream);
        nRewardAmount = Utils.LoadUInt(stream);
        strFriendMid = Utils.LoadString(stream, "utf-8");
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
    /// The constructor sets this to false, so a new instance writes and expects the ID header
    /// unless SetSubMessageFlag(true) is called first.
    /// </summary>
    private bool bSubMessageFlag;


    public long nMailID;
    public int nMailType;
    public int nEventType;
    public int nEventSubType;
    public uint nRewardCoin;
    public uint nRewardType;
    public uint nRewardAmount;
    public string strFriendMid;
    public string strContents;

};
