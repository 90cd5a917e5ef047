using System.IO;
using System.Net;
using XDR;

/// <summary>
/// RES_AnnounceMessage
/// </summary>
public sealed class RES_AnnounceMessage :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 237482266;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// RES_AnnounceMessage constructor
	/// </summary>
	public RES_AnnounceMessage()
	{
		// The message is top level by default, so the identifier header is written and checked
		// unless SetSubMessageFlag(true) is called.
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
		return "RES_AnnounceMessage";
	}
	
	/// <summary>
	/// Text
	/// </summary>
	public string text;
	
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
		// The encoding named here must match the one in Save and Load. Otherwise the counted
		// length differs from the bytes written for any non-ASCII text.
		nLength += XDR.Translator.Serializer.GetStringLength(text, "utf-8");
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
		XDR.Translator.Serializer.SaveString(stream, text, "utf-8");
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// NetworkToHostOrder undoes the big-endian order Save used. A different identifier
			// means another message type, and Load throws before reading text.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("RES_AnnounceMessage.Load() - Invalid message identifier");
			}
		}
		text = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
