using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_V250_MinimonGatchaRoulette : IMessage
{
    public const Int32 nMsgID = 139804202;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V250_MinimonGatchaRoulette"; }

    public Int32 resultCode;
    /// <summary>
    /// Must not be null, because Save and GetLength read its Count directly.
    /// </summary>
    public List<Int32> minimonIdList = new List<Int32>();
    public UInt32 currentRuby;
    public UInt32 currentCoin;
    public UInt32 remainRubyDoubleChance;
    public UInt32 remainCoinDoubleChance;
    public Int32 usedCouponType;

	public RES_V250_MinimonGatchaRoulette() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(resultCode);
        // 4 bytes for the count prefix, then one GetIntLength per element; an empty list still
        // costs those 4 bytes.
        nLength += sizeof(Int32);
        foreach(var element in minimonIdList)
        {
            nLength += Serializer.GetIntLength(element);
        }
        nLength += Serializer.GetUIntLength(currentRuby);
        nLength += Serializer.GetUIntLength(currentCoin);
        nLength += Serializer.GetUIntLength(remainRubyDoubleChance);
        nLength += Serializer.GetUIntLength(remainCoinDoubleChance);
        nLength += Serializer.GetIntLength(usedCouponType);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveInt(stream, resultCode);
        // The count is written raw in network order so that Load can read it back with ReadInt32
        // and NetworkToHostOrder.
        stream.Write(IPAddress.HostToNetworkOrder(minimonIdList.Count));
        foreach(var element in minimonIdList)
        {
            Serializer.SaveInt(stream, element);
        }
        Serializer.SaveUInt(stream, currentRuby);
        Serializer.SaveUInt(stream, currentCoin);
        Serializer.SaveUInt(stream, remainRubyDoubleChance);
        Serializer.SaveUInt(stream, remainCoinDoubleChance);
        Serializer.SaveInt(stream, usedCouponType);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("RES_V250_MinimonGatchaRoulette.Load() - Invalid message identifier");
        }

        this.resultCode = Serializer.LoadInt(stream);
        // Cleared before reading so that a reused instance holds only this stream's identifiers.
        this.minimonIdList.Clear();
        Int32 _nMinimonIdListElementCount1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // The loop follows the count from the stream: with a count of 2 it reads two elements, and
        // currentRuby starts right after them.
        for(Int32 i=0; i < _nMinimonIdListElementCount1; ++i)
        {
            Int32 element = Serializer.LoadInt(stream);
            this.minimonIdList.Add(element);
        }
        this.currentRuby = Serializer.LoadUInt(stream);
        this.currentCoin = Serializer.LoadUInt(stream);
        this.remainRubyDoubleChance = Serializer.LoadUInt(stream);
        this.remainCoinDoubleChance = Serializer.LoadUInt(stream);
        this.usedCouponType = Serializer.LoadInt(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
