/*
 * Request message with no payload: its whole wire form is the message identifier, written in
 * network byte order, and even that is left out when the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class REQ_V240_MinimonGatchaReady : IMessage
{
    public const Int32 nMsgID = 52901482;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "REQ_V240_MinimonGatchaReady"; }


	public REQ_V240_MinimonGatchaReady() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        // GetLength must match the bytes Save writes, so both methods skip the identifier under
        // the same flag.
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatched identifier means the stream holds some other message, so loading stops
            // here with an exception.
            if(nMsg != nMsgID) throw new XDRException("REQ_V240_MinimonGatchaReady.Load() - Invalid message identifier");
        }
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
