/*
 * Reads and writes one int resultCode behind an optional big-endian message identifier. The
 * private sub-message flag, false after construction, decides in GetLength, Save and Load whether
 * that header is present.
 */
using XDR;
using System.Net;
using System.IO;
using XDR.Translator;

public sealed class RES_V200_GiveUp : IMessage
{
	public const int nMsgID = 12390634;
	
	private bool bSubMessageFlag;

	public int resultCode;

	public RES_V200_GiveUp()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return RES_V200_GiveUp.nMsgID;
	}

	public override string GetName()
	{
		return "RES_V200_GiveUp";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(RES_V200_GiveUp.nMsgID);
		}
		
		nLen += Serializer.GetIntLength(this.resultCode);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder makes the identifier big-endian whatever the machine byte order,
			// and Load reverses this with NetworkToHostOrder.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V200_GiveUp.nMsgID));
		}
		
		Serializer.SaveInt(stream, this.resultCode);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Any other identifier throws XDRException and leaves resultCode untouched.
			if (nMsgID != RES_V200_GiveUp.nMsgID)
			    throw new XDRException("RES_V200_GiveUp.Load() - Invalid message identifier");
		}
		
		this.resultCode = Serializer.LoadInt(stream);

	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
