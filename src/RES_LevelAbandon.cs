/*
 * Serializes a single int resultCode, preceded by a big-endian message identifier header unless
 * the private sub-message flag is set. GetLength, Save and Load apply that flag the same way, so
 * the computed length matches the bytes written.
 */
using XDR;
using System.Net;
using System.IO;
using XDR.Translator;

public sealed class RES_LevelAbandon : IMessage
{
	public const int nMsgID = 115279834;
	
	private bool bSubMessageFlag;

	public int resultCode;

	public RES_LevelAbandon()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return RES_LevelAbandon.nMsgID;
	}

	public override string GetName()
	{
		return "RES_LevelAbandon";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		// With the flag set, the length covers only resultCode.
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(RES_LevelAbandon.nMsgID);
		}
		
		nLen += Serializer.GetIntLength(this.resultCode);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(RES_LevelAbandon.nMsgID));
		}
		
		Serializer.SaveInt(stream, this.resultCode);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A wrong identifier throws XDRException before resultCode is read, so the field keeps
			// its previous value.
			if (nMsgID != RES_LevelAbandon.nMsgID)
			    throw new XDRException("RES_LevelAbandon.Load() - Invalid message identifier");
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
