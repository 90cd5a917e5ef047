using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_V250_UseItem : IMessage
{
    public const Int32 nMsgID = 8009946;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "REQ_V250_UseItem"; }

    public UInt32 itemId;
    public UInt32 count;

	public REQ_V250_UseItem() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        // The length is the identifier (when not a sub-message) plus the two unsigned fields, and
        // it must equal what Save writes.
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetUIntLength(itemId);
        nLength += Serializer.GetUIntLength(count);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // itemId precedes count on the wire, and Load reads them in the same order.
        Serializer.SaveUInt(stream, itemId);
        Serializer.SaveUInt(stream, count);
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // The identifier is checked before any field is read, so a wrong message fails without
            // touching itemId or count.
            if(nMsg != nMsgID) throw new XDRException("REQ_V250_UseItem.Load() - Invalid message identifier");
        }

        this.itemId = Serializer.LoadUInt(stream);
        this.count = Serializer.LoadUInt(stream);
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
