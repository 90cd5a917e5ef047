using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_V290_MinimonGatcha : IMessage
{
    public const Int32 nMsgID = 46300186;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V290_MinimonGatcha"; }

    public Int32 resultCode;
    /// <summary>
    /// Elements are UInt32, so each is sized, saved and loaded with the UInt helpers.
    /// </summary>
    public List<UInt32> minimonIdList = new List<UInt32>();
    public UInt32 currentRuby;
    public UInt32 currentCoin;
    public UInt32 remainCount;
    public UInt32 gatchaGoodsId;
    public Boolean byTicket;

	public RES_V290_MinimonGatcha() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(resultCode);
        // The count prefix is a fixed 4 bytes; with five identifiers the list adds 4 plus five
        // GetUIntLength results.
        nLength += sizeof(Int32);
        foreach(var element in minimonIdList)
        {
            nLength += Serializer.GetUIntLength(element);
        }
        nLength += Serializer.GetUIntLength(currentRuby);
        nLength += Serializer.GetUIntLength(currentCoin);
        nLength += Serializer.GetUIntLength(remainCount);
        nLength += Serializer.GetUIntLength(gatchaGoodsId);
        nLength += Serializer.GetBooleanLength(byTicket);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveInt(stream, resultCode);
        // List.Count is an Int32, so the prefix is written with the same width that Load reads
        // back with ReadInt32.
        stream.Write(IPAddress.HostToNetworkOrder(minimonIdList.Count));
        foreach(var element in minimonIdList)
        {
            Serializer.SaveUInt(stream, element);
        }
        Serializer.SaveUInt(stream, currentRuby);
        Serializer.SaveUInt(stream, currentCoin);
        Serializer.SaveUInt(stream, remainCount);
        Serializer.SaveUInt(stream, gatchaGoodsId);
        Serializer.SaveBoolean(stream, byTicket);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("RES_V290_MinimonGatcha.Load() - Invalid message identifier");
        }

        this.resultCode = Serializer.LoadInt(stream);
        // Clearing keeps a reused instance from accumulating identifiers across loads; a count of
        // zero or less leaves the list empty.
        this.minimonIdList.Clear();
        Int32 _nMinimonIdListElementCount1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(Int32 i=0; i < _nMinimonIdListElementCount1; ++i)
        {
            UInt32 element = Serializer.LoadUInt(stream);
            this.minimonIdList.Add(element);
        }
        this.currentRuby = Serializer.LoadUInt(stream);
        this.currentCoin = Serializer.LoadUInt(stream);
        this.remainCount = Serializer.LoadUInt(stream);
        this.gatchaGoodsId = Serializer.LoadUInt(stream);
        // byTicket is the last field, so if the stream ends early the read fails here after every
        // other field has already been overwritten.
        this.byTicket = Serializer.LoadBoolean(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
