using System.IO;
using System.Net;
using XDR;

/// <summary>
/// LOBBY_NOTICEINFO
/// </summary>
public sealed class LOBBY_NOTICEINFO :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 149981370;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// LOBBY_NOTICEINFO constructor
	/// </summary>
	public LOBBY_NOTICEINFO()
	{
		// The message is top level by default. The identifier header is written and checked only
		// while the submessage flag is false.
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
		return "LOBBY_NOTICEINFO";
	}
	
	/// <summary>
	/// 공지 고유번호
	/// </summary>
	public long llNoticeSeq;
	
	/// <summary>
	/// 해당 게임번호
	/// </summary>
	public int nGameNo;
	
	/// <summary>
	/// 출력순서
	/// </summary>
	public int nOrders;
	
	/// <summary>
	/// 공지타입
	/// </summary>
	public int nNoticeType;
	
	/// <summary>
	/// 항상표시여부 ( About dialog 표시용도 )
	/// </summary>
	public bool isAlways;
	
	/// <summary>
	/// 타이틀 UTF-8
	/// </summary>
	public string strTitle;
	
	/// <summary>
	/// 내용 UTF-8
	/// </summary>
	public string strContent;
	
	/// <summary>
	/// Url UTF-8
	/// </summary>
	public string strUrl;
	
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
		// Fields go in this order: one long, three ints, one boolean, then three strings.
		// GetLength, Save and Load must list them in this same order.
		nLength += XDR.Translator.Serializer.GetLongLength(llNoticeSeq);
		nLength += XDR.Translator.Serializer.GetIntLength(nGameNo);
		nLength += XDR.Translator.Serializer.GetIntLength(nOrders);
		nLength += XDR.Translator.Serializer.GetIntLength(nNoticeType);
		nLength += XDR.Translator.Serializer.GetBooleanLength(isAlways);
		// All three strings use utf-8 in every method. Changing the encoding in one place only
		// makes the counted length disagree with what Save writes.
		nLength += XDR.Translator.Serializer.GetStringLength(strTitle, "utf-8");
		nLength += XDR.Translator.Serializer.GetStringLength(strContent, "utf-8");
		nLength += XDR.Translator.Serializer.GetStringLength(strUrl, "utf-8");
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
		XDR.Translator.Serializer.SaveLong(stream, llNoticeSeq);
		XDR.Translator.Serializer.SaveInt(stream, nGameNo);
		XDR.Translator.Serializer.SaveInt(stream, nOrders);
		XDR.Translator.Serializer.SaveInt(stream, nNoticeType);
		// isAlways sits between the ints and the strings, so a reader that skips or moves it would
		// read the title from the wrong offset.
		XDR.Translator.Serializer.SaveBoolean(stream, isAlways);
		XDR.Translator.Serializer.SaveString(stream, strTitle, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, strContent, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, strUrl, "utf-8");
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
				throw new XDR.XDRException("LOBBY_NOTICEINFO.Load() - Invalid message identifier");
			}
		}
		llNoticeSeq = XDR.Translator.Serializer.LoadLong(stream);
		nGameNo = XDR.Translator.Serializer.LoadInt(stream);
		nOrders = XDR.Translator.Serializer.LoadInt(stream);
		nNoticeType = XDR.Translator.Serializer.LoadInt(stream);
		// Load assigns fields one by one, so an exception midway leaves earlier fields holding new
		// values and later ones holding the old.
		isAlways = XDR.Translator.Serializer.LoadBoolean(stream);
		strTitle = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		strContent = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		strUrl = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
