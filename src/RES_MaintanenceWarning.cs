using System.IO;
using System.Net;
using XDR;

/// <summary>
/// RES_MaintanenceWarning
/// </summary>
public sealed class RES_MaintanenceWarning :
	XDR.IMessage
{
	/// <summary>
	/// Constants
	/// </summary>
	public const int nMsgID = 249433690;
	
	/// <summary>
	/// Submessage flag
	/// </summary>
	private bool bSubMessageFlag;
	
	/// <summary>
	/// RES_MaintanenceWarning constructor
	/// </summary>
	public RES_MaintanenceWarning()
	{
		// The message starts top level, so the identifier leads the bytes unless it is nested
		// under another message.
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
		return "RES_MaintanenceWarning";
	}
	
	/// <summary>
	/// MaintanenceId
	/// </summary>
	public int maintanenceId;
	
	/// <summary>
	/// BeginMills
	/// </summary>
	public long beginMills;
	
	/// <summary>
	/// EndMills
	/// </summary>
	public long endMills;
	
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
		// The layout is one int followed by two longs. This order is the wire layout and must be
		// the same in GetLength, Save and Load.
		nLength += XDR.Translator.Serializer.GetIntLength(maintanenceId);
		nLength += XDR.Translator.Serializer.GetLongLength(beginMills);
		nLength += XDR.Translator.Serializer.GetLongLength(endMills);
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
		XDR.Translator.Serializer.SaveInt(stream, maintanenceId);
		// beginMills is written before endMills, and Load reads them back in that order. Swapping
		// only one of the pairs would exchange the two values without any error.
		XDR.Translator.Serializer.SaveLong(stream, beginMills);
		XDR.Translator.Serializer.SaveLong(stream, endMills);
	}
	
	/// <summary>
	/// Deserialize message from bytes
	/// </summary>
	/// <param name="stream">BinaryReader aliasing byte array to deserialize from</param>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Load throws XDRException when the first four bytes name another message, and it does
			// so before any field is assigned.
			int nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsg != nMsgID)
			{
				throw new XDR.XDRException("RES_MaintanenceWarning.Load() - Invalid message identifier");
			}
		}
		maintanenceId = XDR.Translator.Serializer.LoadInt(stream);
		beginMills = XDR.Translator.Serializer.LoadLong(stream);
		endMills = XDR.Translator.Serializer.LoadLong(stream);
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
