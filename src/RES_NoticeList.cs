using System.IO;
using System.Collections.Generic;
using System.Net;
using XDR;

/// <summary>
/// RES_NoticeList
/// </summary>
public sealed class RES_NoticeList :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 55603306;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// RES_NoticeList constructor
	/// </summary>
	public RES_NoticeList()
	{
		// The message is top level by default. With the flag false, the identifier header comes
		// before the notice count.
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
		return "RES_NoticeList";
	}
	
	/// <summary>
	/// 노티스들
	/// </summary>
	public LinkedList<LOBBY_NOTICEINFO> noticeList = new LinkedList<LOBBY_NOTICEINFO>();
	
	/// <summary>
	/// Return message length in bytes
	/// </summary>
	/// <returns>Message length in bytes</returns>
	public override int GetLength()
	{
		int nLength = 0;
		if (!bSubMessageFlag)
		{
			nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
		}
		// These are 4 bytes for the count prefix, followed by each notice's own length. An empty
		// list costs only those 4 bytes.
		nLength += 4;
		foreach (IMessage msg in noticeList)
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
		// The count is written as a big-endian int before the entries so that Load knows how many
		// to read.
		stream.Write(IPAddress.HostToNetworkOrder(noticeList.Count));
		foreach(IMessage msg in noticeList)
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
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("RES_NoticeList.Load() - Invalid message identifier");
			}
		}
		// The list is cleared first so that reloading an instance replaces the notices instead of
		// adding to them. AddLast keeps them in wire order.
		noticeList.Clear();
		// A count of zero or less reads no entries and leaves the list empty.
		int nLengthnoticeList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthnoticeList; i++)
		{
			LOBBY_NOTICEINFO msg = new LOBBY_NOTICEINFO();
			XDR.Translator.Serializer.LoadMessage(stream, msg);
			noticeList.AddLast(msg);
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
