using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_V290_MinimonGatchaReady : IMessage
{
    public const Int32 nMsgID = 177321898;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V290_MinimonGatchaReady"; }

    public Dictionary<UInt32, XDRMinimonGatchaGoods> gatchaGoodsStat = new Dictionary<UInt32, XDRMinimonGatchaGoods>();

	public RES_V290_MinimonGatchaReady() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += sizeof(Int32);
        // The sum does not depend on order, so the length matches Save even though Dictionary
        // enumeration order is unspecified.
        foreach(KeyValuePair<UInt32, XDRMinimonGatchaGoods> element in gatchaGoodsStat)
        {
            nLength += Serializer.GetUIntLength(element.Key);
            nLength += Serializer.GetMessageLength(element.Value);
        }

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        stream.Write(IPAddress.HostToNetworkOrder(gatchaGoodsStat.Count));
        // Entries go out in enumeration order; Load does not rely on that order, since it re-keys
        // each record as it reads it.
        foreach(KeyValuePair<UInt32, XDRMinimonGatchaGoods> element in gatchaGoodsStat)
        {
            Serializer.SaveUInt(stream, element.Key);
            Serializer.SaveMessage(stream, element.Value);
        }
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("RES_V290_MinimonGatchaReady.Load() - Invalid message identifier");
        }

        this.gatchaGoodsStat.Clear();
        Int32 _nGatchaGoodsStatElementCount1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(Int32 i=0; i < _nGatchaGoodsStatElementCount1; ++i)
        {
            UInt32 key1 = Serializer.LoadUInt(stream);
            // A new record per entry keeps each key's value a separate object.
            XDRMinimonGatchaGoods element = new XDRMinimonGatchaGoods();
            Serializer.LoadMessage(stream, element);
            // Add throws ArgumentException if the stream repeats a key, which aborts the load with
            // the earlier entries already in the dictionary.
            this.gatchaGoodsStat.Add(key1, element);
        }
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
