using System.IO;
using System.Collections.Generic;
using System.Net;
using XDR;

/// <summary>
/// RES_NoticeInfoList
/// </summary>
public sealed class RES_NoticeInfoList :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 120308938;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// RES_NoticeInfoList constructor
	/// </summary>
	public RES_NoticeInfoList()
	{
		// The message is top level by default. The identifier header is present only while the
		// submessage flag is false.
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
		return "RES_NoticeInfoList";
	}
	
	/// <summary>
	/// 결과 코드 값
	/// </summary>
	public int nErrCode;
	
	/// <summary>
	/// 공지사항 목록
	/// </summary>
	public List<NOTICE_INFO> noticeInfoList = new List<NOTICE_INFO>();
	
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
		nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);
		// These are 4 bytes for the entry count written by Save. For example, one notice adds 4
		// bytes plus that notice's own length.
		nLength += 4;
		foreach (IMessage msg in noticeInfoList)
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
		// nErrCode comes before the list, and Load reads it first, so the two cannot trade places
		// on only one side.
		XDR.Translator.Serializer.SaveInt(stream, nErrCode);
		stream.Write(IPAddress.HostToNetworkOrder(noticeInfoList.Count));
		foreach(IMessage msg in noticeInfoList)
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
				throw new XDR.XDRException("RES_NoticeInfoList.Load() - Invalid message identifier");
			}
		}
		nErrCode = XDR.Translator.Serializer.LoadInt(stream);
		// The list is cleared before the count is read, so a reused instance holds only the new
		// notices. Entries keep their wire order.
		noticeInfoList.Clear();
		// A count of zero or less yields an empty list without reading any entries.
		int nLengthnoticeInfoList = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthnoticeInfoList; i++)
		{
			NOTICE_INFO msg = new NOTICE_INFO();
			XDR.Translator.Serializer.LoadMessage(stream, msg);
			noticeInfoList.Add(msg);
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
