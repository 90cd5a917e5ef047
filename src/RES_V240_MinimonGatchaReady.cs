using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_V240_MinimonGatchaReady : IMessage
{
    public const Int32 nMsgID = 58497306;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V240_MinimonGatchaReady"; }

    public Int32 rubyDiscountAmount;
    public Int32 coinDiscountAmount;
    public Boolean rubyChanceUp;
    public Boolean rubyDoubleChance;
    public Boolean coinChanceUp;
    public Boolean coinDoubleChance;

	public RES_V240_MinimonGatchaReady() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        // The identifier counts only at top level; the rest of the length is two Int helpers plus
        // four Boolean helpers.
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(rubyDiscountAmount);
        nLength += Serializer.GetIntLength(coinDiscountAmount);
        nLength += Serializer.GetBooleanLength(rubyChanceUp);
        nLength += Serializer.GetBooleanLength(rubyDoubleChance);
        nLength += Serializer.GetBooleanLength(coinChanceUp);
        nLength += Serializer.GetBooleanLength(coinDoubleChance);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveInt(stream, rubyDiscountAmount);
        Serializer.SaveInt(stream, coinDiscountAmount);
        // Four adjacent Booleans carry no names on the wire, so only their position tells them
        // apart; Load must keep rubyChanceUp, rubyDoubleChance, coinChanceUp, coinDoubleChance in
        // this order.
        Serializer.SaveBoolean(stream, rubyChanceUp);
        Serializer.SaveBoolean(stream, rubyDoubleChance);
        Serializer.SaveBoolean(stream, coinChanceUp);
        Serializer.SaveBoolean(stream, coinDoubleChance);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A wrong identifier throws XDRException before any discount or flag is read.
            if(nMsg != nMsgID) throw new XDRException("RES_V240_MinimonGatchaReady.Load() - Invalid message identifier");
        }

        // Under the sub-message flag no identifier is read, so the stream must already be
        // positioned at rubyDiscountAmount.
        this.rubyDiscountAmount = Serializer.LoadInt(stream);
        this.coinDiscountAmount = Serializer.LoadInt(stream);
        this.rubyChanceUp = Serializer.LoadBoolean(stream);
        this.rubyDoubleChance = Serializer.LoadBoolean(stream);
        this.coinChanceUp = Serializer.LoadBoolean(stream);
        this.coinDoubleChance = Serializer.LoadBoolean(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
