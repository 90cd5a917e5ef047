/*
 * Encodes a request with the same body layout as REQ_V130_MailList: a long user number, then a
 * one-byte mail box type. Only its message ID differs, so the ID header is the only thing that
 * tells the two apart on the wire. GetLength, Save and Load handle the fields in the same order.
 * The sub-message flag decides for all three whether the ID is present.
 */
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class REQ_V160_MailList : XDR.IMessage
{
    public const int nMsgID = 2017738;

    public REQ_V160_MailList()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "REQ_V160_MailList";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetLongLength(nUserNo);
        // nMailBoxType is one byte, so its range is 0 to 255.
        nLength += Utils.GetByteLength(nMailBoxType);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        Utils.SaveLong(stream, nUserNo);
        Utils.SaveByte(stream, nMailBoxType);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // If the sub-message flag is set, no ID is read and nothing checks which request the
            // bytes belong to.
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("REQ_V160_MailList.Load() - Invalid message identifier");
            }
        }
        nUserNo = Utils.LoadLong(stream);
        nMailBoxType = Utils.LoadByte(stream);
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


    public long nUserNo;
    public byte nMailBoxType;

};
