using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_V250_MinimonGatchaRoulette : IMessage
{
    public const Int32 nMsgID = 38013834;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "REQ_V250_MinimonGatchaRoulette"; }

    public Int32 payType;
    public Int64 mailSeq;
    public UInt32 rubyPrice;
    public UInt32 coinPrice;
    public Boolean rubyDoubleChance;
    public Boolean coinDoubleChance;

	public REQ_V250_MinimonGatchaRoulette() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        // The identifier is counted only for a top-level message; with the sub-message flag set it
        // is neither written nor expected.
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(payType);
        nLength += Serializer.GetLongLength(mailSeq);
        nLength += Serializer.GetUIntLength(rubyPrice);
        nLength += Serializer.GetUIntLength(coinPrice);
        nLength += Serializer.GetBooleanLength(rubyDoubleChance);
        nLength += Serializer.GetBooleanLength(coinDoubleChance);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        // HostToNetworkOrder puts the identifier's most significant byte first, so it reads back
        // the same on any host; Load reverses it with NetworkToHostOrder.
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveInt(stream, payType);
        Serializer.SaveLong(stream, mailSeq);
        Serializer.SaveUInt(stream, rubyPrice);
        Serializer.SaveUInt(stream, coinPrice);
        Serializer.SaveBoolean(stream, rubyDoubleChance);
        Serializer.SaveBoolean(stream, coinDoubleChance);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("REQ_V250_MinimonGatchaRoulette.Load() - Invalid message identifier");
        }

        // Fields are read in exactly the order Save wrote them; reordering either side would shift
        // every later field.
        this.payType = Serializer.LoadInt(stream);
        this.mailSeq = Serializer.LoadLong(stream);
        this.rubyPrice = Serializer.LoadUInt(stream);
        this.coinPrice = Serializer.LoadUInt(stream);
        this.rubyDoubleChance = Serializer.LoadBoolean(stream);
        this.coinDoubleChance = Serializer.LoadBoolean(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
