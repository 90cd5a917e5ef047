using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_NPCOvertakeNotify : IMessage
{
    public const Int32 nMsgID = 239090538;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_NPCOvertakeNotify"; }

    public UInt32 npcId;
    public UInt32 rewardType;
    public UInt32 rewardAmount;

	public RES_NPCOvertakeNotify() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        // GetLength, Save and Load all test bSubMessageFlag the same way, so for either flag value
        // the length matches the written bytes.
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetUIntLength(npcId);
        nLength += Serializer.GetUIntLength(rewardType);
        nLength += Serializer.GetUIntLength(rewardAmount);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // This field order defines the wire layout; Load mirrors it as npcId, rewardType,
        // rewardAmount.
        Serializer.SaveUInt(stream, npcId);
        Serializer.SaveUInt(stream, rewardType);
        Serializer.SaveUInt(stream, rewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("RES_NPCOvertakeNotify.Load() - Invalid message identifier");
        }

        // Each field is assigned as soon as it is read, so a read that throws partway leaves the
        // earlier fields already overwritten.
        this.npcId = Serializer.LoadUInt(stream);
        this.rewardType = Serializer.LoadUInt(stream);
        this.rewardAmount = Serializer.LoadUInt(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
