using System.IO;
using System.Net;
using XDR;

/// <summary>
/// REQ_NoticeInfoList
/// </summary>
public sealed class REQ_NoticeInfoList :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 232517546;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// REQ_NoticeInfoList constructor
	/// </summary>
	public REQ_NoticeInfoList()
	{
		// The request starts top level, so the identifier precedes userNo on the wire.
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
		return "REQ_NoticeInfoList";
	}
	
	/// <summary>
	/// 계정의 유저 번호
	/// </summary>
	public long userNo;
	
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
		// This must equal what Save writes: the identifier only when the message is not nested,
		// then the long user number.
		nLength += XDR.Translator.Serializer.GetLongLength(userNo);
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
			// The identifier is written big-endian through HostToNetworkOrder, so Load's
			// NetworkToHostOrder gets the same value back on any device.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		XDR.Translator.Serializer.SaveLong(stream, userNo);
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Load throws XDRException for any other identifier and leaves userNo as it was. The
			// stream has still advanced four bytes.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("REQ_NoticeInfoList.Load() - Invalid message identifier");
			}
		}
		userNo = XDR.Translator.Serializer.LoadLong(stream);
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
