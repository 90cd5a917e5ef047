using System.IO;
using System.Net;
using XDR;

/// <summary>
/// REQ_NoticeList
/// </summary>
public sealed class REQ_NoticeList :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 116433082;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// REQ_NoticeList constructor
	/// </summary>
	public REQ_NoticeList()
	{
		// The request starts top level, so Save puts the 4-byte identifier ahead of the user
		// number.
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
		return "REQ_NoticeList";
	}
	
	/// <summary>
	/// 계정의 유저번호
	/// </summary>
	public long nUserNo;
	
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
		// This counts the identifier, when present, plus the user number. It must cover exactly
		// the bytes Save writes.
		nLength += XDR.Translator.Serializer.GetLongLength(nUserNo);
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
			// HostToNetworkOrder makes the identifier big-endian whatever the device's byte order,
			// which matches the NetworkToHostOrder read in Load.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveLong(stream, nUserNo);
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A buffer holding another message type fails here with XDRException, and nUserNo
			// keeps its previous value.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("REQ_NoticeList.Load() - Invalid message identifier");
			}
		}
		nUserNo = XDR.Translator.Serializer.LoadLong(stream);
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
