/*
 * Serializes two int fields, levelNo and reason, to and from a binary stream, with an optional
 * big-endian message identifier header in front. GetLength, Save and Load handle the fields in the
 * same order and must stay aligned. The private sub-message flag decides, in all three methods,
 * whether the header is counted, written and checked.
 */
using XDR;
using System.Net;
using System.IO;
using XDR.Translator;

public sealed class REQ_LevelAbandon : IMessage
{
	public const int nMsgID = 73805914;
	
	private bool bSubMessageFlag;

	public int levelNo;
	public int reason;

	public REQ_LevelAbandon()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return REQ_LevelAbandon.nMsgID;
	}

	public override string GetName()
	{
		return "REQ_LevelAbandon";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		// When the sub-message flag is set, the header is not counted, which matches Save and Load
		// skipping it.
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(REQ_LevelAbandon.nMsgID);
		}
		
		nLen += Serializer.GetIntLength(this.levelNo);
		nLen += Serializer.GetIntLength(this.reason);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(REQ_LevelAbandon.nMsgID));
		}
		
		Serializer.SaveInt(stream, this.levelNo);
		Serializer.SaveInt(stream, this.reason);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatched identifier stops the load before any field is read, so levelNo and
			// reason keep their previous values.
			if (nMsgID != REQ_LevelAbandon.nMsgID)
			    throw new XDRException("REQ_LevelAbandon.Load() - Invalid message identifier");
		}
		
		this.levelNo = Serializer.LoadInt(stream);
		this.reason = Serializer.LoadInt(stream);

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
