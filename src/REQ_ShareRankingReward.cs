using System.IO;
using System.Net;
using XDR;

/// <summary>
/// REQ_ShareRankingReward
/// </summary>
public sealed class REQ_ShareRankingReward :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 198090282;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// REQ_ShareRankingReward constructor
	/// </summary>
	public REQ_ShareRankingReward()
	{
		// The request starts top level, so the identifier comes before userNo and shareMsgType.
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
		return "REQ_ShareRankingReward";
	}
	
	/// <summary>
	/// 계정의 유저 번호
	/// </summary>
	public long userNo;
	
	/// <summary>
	/// 분유된 메시지 타입 (0: 친구 보상, 1~4 : 순위별 보상, 5 : all win, 6 : all log, 7 : all total)
	/// </summary>
	public byte shareMsgType;
	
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
		// The layout is a long then a byte. Save and Load must use the same pair in the same
		// order.
		nLength += XDR.Translator.Serializer.GetLongLength(userNo);
		nLength += XDR.Translator.Serializer.GetByteLength(shareMsgType);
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
		XDR.Translator.Serializer.SaveLong(stream, userNo);
		// shareMsgType is written as given. Nothing here limits it to the values listed in its
		// comment.
		XDR.Translator.Serializer.SaveByte(stream, shareMsgType);
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Any other identifier throws XDRException before userNo or shareMsgType change.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("REQ_ShareRankingReward.Load() - Invalid message identifier");
			}
		}
		userNo = XDR.Translator.Serializer.LoadLong(stream);
		// This field is read last, matching Save. Reading it before userNo would shift every
		// following byte.
		shareMsgType = XDR.Translator.Serializer.LoadByte(stream);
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
