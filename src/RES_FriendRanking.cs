using System.IO;
using System.Collections.Generic;
using System.Net;
using XDR;

/// <summary>
/// RES_FriendRanking
/// </summary>
public sealed class RES_FriendRanking :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 110214938;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// RES_FriendRanking constructor
	/// </summary>
	public RES_FriendRanking()
	{
		// The message is top level by default, so Load expects the identifier before errCode.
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
		return "RES_FriendRanking";
	}
	
	/// <summary>
	/// 결과 코드 값
	/// </summary>
	public int errCode;
	
	/// <summary>
	/// 랭킹 화면에 표시할지의 여부.
	/// </summary>
	public bool isDisplay;

	/// <summary>
	/// 랭킹 종류.
	/// </summary>
	public byte nRankingType;

	/// <summary>
	/// 랭킹 정보.
	/// </summary>
	public List<FRIEND_RANKINGINFO> lstFriendRanking = new List<FRIEND_RANKINGINFO>();
	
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
		// The layout is one int, one boolean, one byte, then the counted list. This order is the
		// wire layout for GetLength, Save and Load alike.
		nLength += XDR.Translator.Serializer.GetIntLength(errCode);
		nLength += XDR.Translator.Serializer.GetBooleanLength(isDisplay);
		nLength += XDR.Translator.Serializer.GetByteLength(nRankingType);
		// These are 4 bytes for the entry count, and an empty ranking still adds them.
		nLength += 4;
		foreach (IMessage msg in lstFriendRanking)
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
		XDR.Translator.Serializer.SaveInt(stream, errCode);
		XDR.Translator.Serializer.SaveBoolean(stream, isDisplay);
		XDR.Translator.Serializer.SaveByte(stream, nRankingType);
		// The count goes out big-endian just before the entries so that Load knows how many
		// FRIEND_RANKINGINFO entries to read.
		stream.Write(IPAddress.HostToNetworkOrder(lstFriendRanking.Count));
		foreach(IMessage msg in lstFriendRanking)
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
				throw new XDR.XDRException("RES_FriendRanking.Load() - Invalid message identifier");
			}
		}
		errCode = XDR.Translator.Serializer.LoadInt(stream);
		// isDisplay and nRankingType are read before the list. If a list entry fails to load,
		// these two already hold the new values.
		isDisplay = XDR.Translator.Serializer.LoadBoolean(stream);
		nRankingType = XDR.Translator.Serializer.LoadByte(stream);
		// Clearing first replaces the ranking from any earlier load instead of appending to it.
		// Entries keep the order they arrived in.
		lstFriendRanking.Clear();
		// A count of zero or less leaves lstFriendRanking empty.
		int nLengthlstFriendRanking = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthlstFriendRanking; i++)
		{
			FRIEND_RANKINGINFO msg = new FRIEND_RANKINGINFO();
			XDR.Translator.Serializer.LoadMessage(stream, msg);
			lstFriendRanking.Add(msg);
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
