using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using XDR;

/// <summary>
/// RES_V310_MessageList
/// </summary>
public sealed class RES_V310_MessageList :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 208642346;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// RES_V310_MessageList constructor
	/// </summary>
	public RES_V310_MessageList()
	{
		// A new instance is top level, so by default Save writes and Load expects the 4-byte
		// identifier header. Code that nests this message turns the header off with
		// SetSubMessageFlag.
		bSubMessageFlag = false;
	}
	
	/// <summary>
	/// Return message identifier
	/// </summary>
	/// <returns>Message identifier</returns>
	public override int GetID()
	{
		return nMsgID;
	}
	
	/// <summary>
	/// Return message name
	/// </summary>
	/// <returns>Message name</returns>
	public override string GetName()
	{
		return "RES_V310_MessageList";
	}
	
	/// <summary>
	/// ResultCode
	/// </summary>
	public int resultCode;
	
	/// <summary>
	/// Presentation message
	/// </summary>
	public List<MAILINFO_V160> giftMessageList = new List<MAILINFO_V160>();
	
	/// <summary>
	/// Normal message
	/// </summary>
	public List<MAILINFO_V160> normalMessageList = new List<MAILINFO_V160>();
	
	/// <summary>
	/// Island message
	/// </summary>
	public List<MAILINFO_V160> islandMessageList = new List<MAILINFO_V160>();
	
	/// <summary>
	/// Return message length in bytes
	/// </summary>
	/// <returns>Message length in bytes</returns>
	public override int GetLength()
	{
		int nLength = 0;
		// GetLength must count exactly what Save writes, in the same order. The identifier is left
		// out for nested messages because Save skips it too.
		if (!bSubMessageFlag)
		{
			nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += XDR.Translator.Serializer.GetIntLength(resultCode);
		// These are 4 bytes for the count that Save writes before each list, so three empty lists
		// still add 12 bytes.
		nLength += 4;
		foreach (IMessage msg in giftMessageList)
		{
			nLength +=XDR.Translator.Serializer.GetMessageLength(msg);
		}
		nLength += 4;
		foreach (IMessage msg in normalMessageList)
		{
			nLength +=XDR.Translator.Serializer.GetMessageLength(msg);
		}
		nLength += 4;
		foreach (IMessage msg in islandMessageList)
		{
			nLength +=XDR.Translator.Serializer.GetMessageLength(msg);
		}
		return nLength;
	}
	
	/// <summary>
	/// Serialize message to bytes
	/// </summary>
	/// <param name="stream">BinaryWriter aliasing byte array to serialize to</param>
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveInt(stream, resultCode);
		// Each list is a big-endian count followed by its entries. The gift, normal and island
		// lists must stay in this order on both sides.
		stream.Write(IPAddress.HostToNetworkOrder(giftMessageList.Count));
		foreach(IMessage msg in giftMessageList)
		{
			 XDR.Translator.Serializer.SaveMessage(stream, msg);
		}
		stream.Write(IPAddress.HostToNetworkOrder(normalMessageList.Count));
		foreach(IMessage msg in normalMessageList)
		{
			 XDR.Translator.Serializer.SaveMessage(stream, msg);
		}
		stream.Write(IPAddress.HostToNetworkOrder(islandMessageList.Count));
		foreach(IMessage msg in islandMessageList)
		{
			 XDR.Translator.Serializer.SaveMessage(stream, msg);
		}
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The identifier is checked before any field changes, so a mismatch throws with the
			// fields untouched, though the stream has already moved on 4 bytes.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("RES_V310_MessageList.Load() - Invalid message identifier");
			}
		}
		resultCode = XDR.Translator.Serializer.LoadInt(stream);
		// Clearing first keeps a reused instance from appending to entries from an earlier load. A
		// count of zero or less leaves the list empty.
		giftMessageList.Clear();
		int nLengthgiftMessageList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthgiftMessageList; i++)
		{
			MAILINFO_V160 msg = new MAILINFO_V160();
			XDR.Translator.Serializer.LoadMessage(stream, msg);
			giftMessageList.Add(msg);
		}
		normalMessageList.Clear();
		int nLengthnormalMessageList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthnormalMessageList; i++)
		{
			MAILINFO_V160 msg = new MAILINFO_V160();
			XDR.Translator.Serializer.LoadMessage(stream, msg);
			normalMessageList.Add(msg);
		}
		islandMessageList.Clear();
		int nLengthislandMessageList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthislandMessageList; i++)
		{
			MAILINFO_V160 msg = new MAILINFO_V160();
			XDR.Translator.Serializer.LoadMessage(stream, msg);
			islandMessageList.Add(msg);
		}
	}
	
	/// <summary>
	/// Sets submessage flag
	/// </summary>
	/// <param name="bSubMessageFlag">Flag to set.</param>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	/// <summary>
	/// Gets submessage flag
	/// </summary>
	/// <returns>True/false submessage flag</returns>
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
