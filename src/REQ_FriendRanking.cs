using System.IO;
using System.Net;
using XDR;

/// <summary>
/// REQ_FriendRanking
/// </summary>
public sealed class REQ_FriendRanking :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 17494266;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// REQ_FriendRanking constructor
	/// </summary>
	public REQ_FriendRanking()
	{
		// The request starts top level, so the 4-byte identifier precedes the user number unless
		// the flag is set.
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
		return "REQ_FriendRanking";
	}
	
	/// <summary>
	/// 계정의 유저번호
	/// </summary>
	public long nUserNo;
	
	/// <summary>
	/// 랭킹 타입 , 0 : TOP 1 , 1 : TOP 3 , 2 : TOP 5
	/// </summary>
	public byte nRankingType;

	/// <summary>
	/// 랭킹 오프셋, 1,000 씩 증가한다.
	/// </summary>
	public uint rankingOffset;
	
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
		nLength += XDR.Translator.Serializer.GetLongLength(nUserNo);
		// A byte and then a uint follow the long. GetLength, Save and Load must keep these three
		// fields in the same order and with the same types.
		nLength += XDR.Translator.Serializer.GetByteLength(nRankingType);
		nLength += XDR.Translator.Serializer.GetUIntLength(rankingOffset);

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
		XDR.Translator.Serializer.SaveLong(stream, nUserNo);
		// nRankingType is written as it stands. Nothing here checks it against the types listed in
		// its comment.
		XDR.Translator.Serializer.SaveByte(stream, nRankingType);
		// rankingOffset is written as given. This class does not enforce the step of 1,000
		// described in the field's comment.
		XDR.Translator.Serializer.SaveUInt(stream, rankingOffset);
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A different identifier throws before nUserNo is assigned.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("REQ_FriendRanking.Load() - Invalid message identifier");
			}
		}
		nUserNo = XDR.Translator.Serializer.LoadLong(stream);
		nRankingType = XDR.Translator.Serializer.LoadByte(stream);
		rankingOffset = XDR.Translator.Serializer.LoadUInt(stream);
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
