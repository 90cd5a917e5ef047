/*
 * Encodes a request with no body, like REQ_V180_MessageList. Only its message ID tells the two
 * apart, so a reader picks the class by that ID alone. When the sub-message flag is set, all three
 * methods skip the ID and the message takes up no bytes.
 */
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class REQ_V310_MessageList : XDR.IMessage
{
    public const int nMsgID = 150507578;

    public REQ_V310_MessageList()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "REQ_V310_MessageList";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }

        // The result is zero when the flag is set and the ID's length otherwise.
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // A mismatched ID throws XDRException. With no fields to fill, the check is the whole
            // of Load.
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("REQ_V310_MessageList.Load() - Invalid message identifier");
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

    private bool bSubMessageFlag;
};
