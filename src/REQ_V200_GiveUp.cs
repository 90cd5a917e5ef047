/*
 * Serializes levelNo, reason, a long txId and a nested inGameStat message, behind an optional
 * big-endian message identifier header governed by the private sub-message flag. All three methods
 * size, write and read the nested message through the Serializer at the same position, after the
 * scalar fields.
 */
using XDR;
using System.Net;
using System.IO;
using XDR.Translator;

public sealed class REQ_V200_GiveUp : IMessage
{
	public const int nMsgID = 23967658;
	
	private bool bSubMessageFlag;

	public int levelNo;
	public int reason;
	public long txId;
	/// <summary>
	/// It is created up front so Load can fill it in place, and Save and GetLength never see null
	/// unless a caller replaces it.
	/// </summary>
	public XDRInGameStat inGameStat = new XDRInGameStat();

	public REQ_V200_GiveUp()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return REQ_V200_GiveUp.nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V200_GiveUp";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(REQ_V200_GiveUp.nMsgID);
		}
		
		nLen += Serializer.GetIntLength(this.levelNo);
		nLen += Serializer.GetIntLength(this.reason);
		nLen += Serializer.GetLongLength(this.txId);
		nLen += Serializer.GetMessageLength(this.inGameStat);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V200_GiveUp.nMsgID));
		}
		
		Serializer.SaveInt(stream, this.levelNo);
		Serializer.SaveInt(stream, this.reason);
		Serializer.SaveLong(stream, this.txId);
		Serializer.SaveMessage(stream, this.inGameStat);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V200_GiveUp.nMsgID)
			    throw new XDRException("REQ_V200_GiveUp.Load() - Invalid message identifier");
		}
		
		this.levelNo = Serializer.LoadInt(stream);
		this.reason = Serializer.LoadInt(stream);
		this.txId = Serializer.LoadLong(stream);
		// Reads into the existing inGameStat instance rather than creating a new one.
		Serializer.LoadMessage(stream, this.inGameStat);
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
