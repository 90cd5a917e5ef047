/*
 * Encodes a request carrying a user number and a one-byte mail box type. When the sub-message flag
 * is clear, the message ID comes first in network byte order. GetLength, Save and Load handle the
 * same two fields in the same order, and the flag set through SetSubMessageFlag applies to all
 * three.
 */
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class REQ_V130_MailList : XDR.IMessage
{
    public const int nMsgID = 119457802;

    public REQ_V130_MailList()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "REQ_V130_MailList";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetLongLength(nUserNo);
        // The box type is a single byte, so only values 0 to 255 can be sent.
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
            // The ID is checked before the body is read. A mismatch throws XDRException and leaves
            // nUserNo and nMailBoxType unchanged.
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("REQ_V130_MailList.Load() - Invalid message identifier");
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
