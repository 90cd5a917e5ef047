using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_V290_MinimonGatcha : IMessage
{
    public const Int32 nMsgID = 77608122;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "REQ_V290_MinimonGatcha"; }

    public UInt32 gatchaGoodsId;
    public Int64 mailSeq;
    public UInt32 needRuby;
    public UInt32 needCoin;
    public Boolean isDouble;
    public Boolean isChance;

	public REQ_V290_MinimonGatcha() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetUIntLength(gatchaGoodsId);
        // mailSeq is the only 64-bit field, so its length comes from GetLongLength rather than
        // from the 32-bit helpers.
        nLength += Serializer.GetLongLength(mailSeq);
        nLength += Serializer.GetUIntLength(needRuby);
        nLength += Serializer.GetUIntLength(needCoin);
        nLength += Serializer.GetBooleanLength(isDouble);
        nLength += Serializer.GetBooleanLength(isChance);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveUInt(stream, gatchaGoodsId);
        Serializer.SaveLong(stream, mailSeq);
        Serializer.SaveUInt(stream, needRuby);
        Serializer.SaveUInt(stream, needCoin);
        // The two flags are written last, isDouble before isChance; swapping them here without
        // swapping Load would silently exchange their values.
        Serializer.SaveBoolean(stream, isDouble);
        Serializer.SaveBoolean(stream, isChance);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("REQ_V290_MinimonGatcha.Load() - Invalid message identifier");
        }

        // With the flag set, reading starts directly at gatchaGoodsId, so the stream must already
        // be positioned past any identifier.
        this.gatchaGoodsId = Serializer.LoadUInt(stream);
        this.mailSeq = Serializer.LoadLong(stream);
        this.needRuby = Serializer.LoadUInt(stream);
        this.needCoin = Serializer.LoadUInt(stream);
        this.isDouble = Serializer.LoadBoolean(stream);
        this.isChance = Serializer.LoadBoolean(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
