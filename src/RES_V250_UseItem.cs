using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_V250_UseItem : IMessage
{
    public const Int32 nMsgID = 230501018;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V250_UseItem"; }

    public Int32 resultCode;
    /// <summary>
    /// Created up front because Load fills this existing instance rather than assigning a new one.
    /// </summary>
    public XDRFixedReward boxOpenReward = new XDRFixedReward();
    public Int32 usedItemId;

	public RES_V250_UseItem() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(resultCode);
        nLength += Serializer.GetIntLength(usedItemId);
        // The nested record's size is delegated to Serializer.GetMessageLength and must match what
        // SaveMessage writes for it.
        nLength += Serializer.GetMessageLength(boxOpenReward);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveInt(stream, resultCode);
        Serializer.SaveInt(stream, usedItemId);
        Serializer.SaveMessage(stream, boxOpenReward);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("RES_V250_UseItem.Load() - Invalid message identifier");
        }

        this.resultCode = Serializer.LoadInt(stream);
        // usedItemId is read before the reward, matching Save, even though it is declared after
        // boxOpenReward.
        this.usedItemId = Serializer.LoadInt(stream);
        Serializer.LoadMessage(stream, boxOpenReward);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
