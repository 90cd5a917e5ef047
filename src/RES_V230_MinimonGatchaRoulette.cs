using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_V230_MinimonGatchaRoulette : IMessage
{
    public const Int32 nMsgID = 24780042;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V230_MinimonGatchaRoulette"; }

    public Int32 resultCode;
    public Int32 minimonId;
    public UInt32 currentRuby;
    public UInt32 currentCoin;

	public RES_V230_MinimonGatchaRoulette() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        // With the sub-message flag set the identifier is left out, and the length is just the
        // four fields.
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(resultCode);
        nLength += Serializer.GetIntLength(minimonId);
        nLength += Serializer.GetUIntLength(currentRuby);
        nLength += Serializer.GetUIntLength(currentCoin);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // The signed fields come before the unsigned balances, and Load must read them in this
        // same sequence.
        Serializer.SaveInt(stream, resultCode);
        Serializer.SaveInt(stream, minimonId);
        Serializer.SaveUInt(stream, currentRuby);
        Serializer.SaveUInt(stream, currentCoin);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // Rejects any stream whose leading Int32, converted back from network order, is not
            // nMsgID.
            if(nMsg != nMsgID) throw new XDRException("RES_V230_MinimonGatchaRoulette.Load() - Invalid message identifier");
        }

        this.resultCode = Serializer.LoadInt(stream);
        this.minimonId = Serializer.LoadInt(stream);
        this.currentRuby = Serializer.LoadUInt(stream);
        this.currentCoin = Serializer.LoadUInt(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
