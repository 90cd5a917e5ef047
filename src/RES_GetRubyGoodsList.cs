//@@WSPROTO_START  
using System.Net;
using System.IO;
using System.Collections.Generic;
/// <summary>
/// Reply carrying a list of RUBYGOODS entries, sent as a count followed by each entry in list
/// order.
/// </summary>
public sealed class RES_GetRubyGoodsList : XDR.IMessage
{
    public const int nMsgID = (int)0x0a48ac4a;

    private bool bSubMessageFlag;
    /// <summary>
    /// Initialized here so a fresh instance serializes as a count of zero with no entries.
    /// </summary>
    public List<RUBYGOODS> lstGoods = new List<RUBYGOODS>();

    public RES_GetRubyGoodsList()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_GetRubyGoodsList";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        // Four bytes because Save writes the count with BinaryWriter.Write on an int; each entry
        // then adds its own length.
        nLength += 4;     /* List<RUBYGOODS> lstGoods Count */
        foreach (XDR.IMessage i in lstGoods)
        {
            nLength += XDR.Translator.Serializer.GetMessageLength(i);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // The count goes out big-endian before the entries. For three goods, the next int on the
        // wire is 3, followed by three nested messages.
        stream.Write(IPAddress.HostToNetworkOrder(lstGoods.Count));
        foreach (XDR.IMessage i in lstGoods)
        {
            XDR.Translator.Serializer.SaveMessage(stream, i);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("RES_GetRubyGoodsList.Load() - Invalid message identifier");
            }
        }
        // Cleared so that loading into a reused instance replaces the old entries instead of
        // appending; a count of zero or less leaves the list empty.
        lstGoods.Clear();

        int nlstGoodsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nlstGoodsCount; i++)
        {
            RUBYGOODS vi = new RUBYGOODS();
            XDR.Translator.Serializer.LoadMessage(stream, vi);
            lstGoods.Add(vi);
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
}
//@@WSPROTO_END
