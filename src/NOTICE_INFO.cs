using System.IO;
using System.Net;
using XDR;

/// <summary>
/// NOTICE_INFO
/// </summary>
public sealed class NOTICE_INFO :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 90480938;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// NOTICE_INFO constructor
	/// </summary>
	public NOTICE_INFO()
	{
		// The message is top level by default, so Save emits the identifier header unless the flag
		// is set for nesting.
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
		return "NOTICE_INFO";
	}
	
	/// <summary>
	/// 공지사항 일련번호
	/// </summary>
	public long llNoticeSeq;
	
	/// <summary>
	/// 공지사항 출력 타입
	/// </summary>
	public int noticeInfoType;
	
	/// <summary>
	/// 공지사항 썸네일 이미지 URL
	/// </summary>
	public string thumbnailImageURL;
	
	/// <summary>
	/// 공지사항 원본 이미지 URL
	/// </summary>
	public string noticeImageURL;
	
	/// <summary>
	/// 공지사항 연결 URL
	/// </summary>
	public string noticeLinkURL;
	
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
		// The layout is one long, one int, then three utf-8 strings. GetLength, Save and Load must
		// keep this order and encoding together.
		nLength += XDR.Translator.Serializer.GetLongLength(llNoticeSeq);
		nLength += XDR.Translator.Serializer.GetIntLength(noticeInfoType);
		nLength += XDR.Translator.Serializer.GetStringLength(thumbnailImageURL, "utf-8");
		nLength += XDR.Translator.Serializer.GetStringLength(noticeImageURL, "utf-8");
		nLength += XDR.Translator.Serializer.GetStringLength(noticeLinkURL, "utf-8");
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
		XDR.Translator.Serializer.SaveInt(stream, noticeInfoType);
		// The three URLs are written as thumbnail, image, then link. Load reads them by position,
		// so reordering them on one side only would swap the values without any error.
		XDR.Translator.Serializer.SaveString(stream, thumbnailImageURL, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, noticeImageURL, "utf-8");
		XDR.Translator.Serializer.SaveString(stream, noticeLinkURL, "utf-8");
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
			// A mismatched identifier throws before llNoticeSeq is assigned, so no field changes
			// on that failure.
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("NOTICE_INFO.Load() - Invalid message identifier");
			}
		}
		llNoticeSeq = XDR.Translator.Serializer.LoadLong(stream);
		noticeInfoType = XDR.Translator.Serializer.LoadInt(stream);
		// If reading a string fails, the fields assigned above already hold the new values while
		// the later ones keep the old.
		thumbnailImageURL = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		noticeImageURL = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		noticeLinkURL = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
