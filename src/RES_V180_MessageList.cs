/*
 * Encodes a response with a result code followed by two separate lists of MAILINFO_V160 entries.
 * Save writes the gift list first and the normal list second, each with its own four-byte
 * big-endian count and then its entries. Load reads them in that order, building a new entry
 * object for each count. GetLength adds the same two prefixes and entry lengths. Because the wire
 * layout does not mark which list an entry belongs to, the order and the counts are the only
 * boundary between the lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class RES_V180_MessageList : XDR.IMessage
{
    public const int nMsgID = 262086698;

    public RES_V180_MessageList()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_V180_MessageList";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetIntLength(resultCode);
        // Each list has its own four-byte count prefix, so 4 is added twice. For example, one gift
        // entry and no normal entries give 4 plus the gift entry's length plus 4.
        nLength += 4;
        foreach (XDR.IMessage oMessage in giftMessageList)
        {
            nLength += Utils.GetMessageLength(oMessage);
        }
        nLength += 4;
        foreach (XDR.IMessage oMessage in normalMessageList)
        {
            nLength += Utils.GetMessageLength(oMessage);
        }

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        Utils.SaveInt(stream, resultCode);
        // The gift list must be written before the normal list, because Load fills them in that
        // order and nothing in the stream marks which list an entry belongs to.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(giftMessageList.Count));
        foreach (XDR.IMessage oMessage in giftMessageList)
        {
            Utils.SaveMessage(stream, oMessage);
        }
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(normalMessageList.Count));
        foreach (XDR.IMessage oMessage in normalMessageList)
        {
            Utils.SaveMessage(stream, oMessage);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("RES_V180_MessageList.Load() - Invalid message identifier");
            }
        }
        resultCode = Utils.LoadInt(stream);
        // Each list is cleared just before its own count is read, so a reused instance holds only
        // freshly read entries.
        giftMessageList.Clear();
        int nMAILINFO_V160Count = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nMAILINFO_V160Count; ++i)
        {
            MAILINFO_V160 oTemp = new MAILINFO_V160();
            Utils.LoadMessage(stream, oTemp);
            giftMessageList.Add(oTemp);
        }
        normalMessageList.Clear();
        int nNormalMessageCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero or negative count skips the loop and leaves normalMessageList empty.
        for (int i = 0; i < nNormalMessageCount; ++i)
        {
            MAILINFO_V160 oTemp = new MAILINFO_V160();
            Utils.LoadMessage(stream, oTemp);
            normalMessageList.Add(oTemp);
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


    public int resultCode;
    /// <summary>
    /// Both lists are created with the instance, so Save and GetLength can iterate them even when
    /// nothing was added.
    /// </summary>
    public List<MAILINFO_V160> giftMessageList = new List<MAILINFO_V160>();
    public List<MAILINFO_V160> normalMessageList = new List<MAILINFO_V160>();

};
