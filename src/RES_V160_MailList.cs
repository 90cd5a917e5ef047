/*
 * Encodes a mail list response with the same outer layout as RES_V130_MailList, but its entries
 * are MAILINFO_V160. That means each entry lacks a reward coin and carries remainTime. Save writes
 * the error code, the box type, a four-byte big-endian entry count, the entries, and a one-byte
 * mail count. Load reads the same sequence and builds a fresh MAILINFO_V160 for each counted
 * entry. GetLength must mirror that layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class RES_V160_MailList : XDR.IMessage
{
    public const int nMsgID = 258522426;

    public RES_V160_MailList()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_V160_MailList";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += Utils.GetIntLength(nMsgID);
        }
        nLength += Utils.GetIntLength(nErrCode);
        nLength += Utils.GetByteLength(nMailBoxType);
        // This counts the four-byte list length prefix. Three entries give 4 plus the sum of their
        // three lengths.
        nLength += 4;
        foreach (XDR.IMessage oMessage in listMailInfo)
        {
            nLength += Utils.GetMessageLength(oMessage);
        }
        nLength += Utils.GetByteLength(nMailCount);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        Utils.SaveInt(stream, nErrCode);
        Utils.SaveByte(stream, nMailBoxType);
        // The prefix is the real list size, and nMailCount is written on its own after the
        // entries.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(listMailInfo.Count));
        foreach (XDR.IMessage oMessage in listMailInfo)
        {
            Utils.SaveMessage(stream, oMessage);
        }
        Utils.SaveByte(stream, nMailCount);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nRecvID != nMsgID)
            {
                throw new XDR.XDRException("RES_V160_MailList.Load() - Invalid message identifier");
            }
        }
        nErrCode = Utils.LoadInt(stream);
        nMailBoxType = Utils.LoadByte(stream);
        // Clearing before reading leaves the list holding only this Load's entries.
        listMailInfo.Clear();
        int nMailInfoCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero or negative count gives an empty list.
        for (int i = 0; i < nMailInfoCount; ++i)
        {
            MAILINFO_V160 oTemp = new MAILINFO_V160();
            Utils.LoadMessage(stream, oTemp);
            listMailInfo.Add(oTemp);
        }
        nMailCount = Utils.LoadByte(stream);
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
    public byte nMailBoxType;
    public List<MAILINFO_V160> listMailInfo = new List<MAILINFO_V160>();
    /// <summary>
    /// As a byte, it holds 0 to 255 whatever the list's size.
    /// </summary>
    public byte nMailCount;

};
