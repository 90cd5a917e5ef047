/*
 * Encodes a mail list response in this order: an error code, a one-byte mail box type, a
 * count-prefixed list of MAILINFO entries, and a trailing one-byte mail count. Save writes the
 * list as a four-byte big-endian count followed by each entry. Load reads that count and builds
 * that many MAILINFO objects in turn. GetLength follows the same layout, so the three must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utils = XDR.Translator.Serializer;

public sealed class RES_V130_MailList : XDR.IMessage
{
    public const int nMsgID = 24537178;

    public RES_V130_MailList()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_V130_MailList";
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
        // The 4 covers the int count that Save writes before the entries. For example, two entries
        // give 4 plus the two entry lengths.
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
        // The written count comes from listMailInfo.Count, not from nMailCount. The two are sent
        // separately and need not agree.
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
                throw new XDR.XDRException("RES_V130_MailList.Load() - Invalid message identifier");
            }
        }
        nErrCode = Utils.LoadInt(stream);
        nMailBoxType = Utils.LoadByte(stream);
        // Clearing first stops a reused instance from keeping entries from an earlier Load.
        listMailInfo.Clear();
        int nMailInfoCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A count of zero or a negative count skips the loop and leaves the list empty.
        for (int i = 0; i < nMailInfoCount; ++i)
        {
            MAILINFO oTemp = new MAILINFO();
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
    public List<MAILINFO> listMailInfo = new List<MAILINFO>();
    /// <summary>
    /// It is stored as a byte and written after the list, so values above 255 cannot be carried.
    /// </summary>
    public byte nMailCount;

};
