using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_V290_MinimonGatchaReady : IMessage
{
    public const Int32 nMsgID = 52921962;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "REQ_V290_MinimonGatchaReady"; }


	public REQ_V290_MinimonGatchaReady() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        // The identifier is converted to network order before BinaryWriter writes it, so the bytes
        // are big-endian on any host.
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // Load reads one Int32 and rejects the stream if it is not this message's identifier.
            if(nMsg != nMsgID) throw new XDRException("REQ_V290_MinimonGatchaReady.Load() - Invalid message identifier");
        }
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
