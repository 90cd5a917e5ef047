/*
 * Holds a ushort value and a byte order and moves them through a BinaryWriter or BinaryReader in
 * that order. Unless the sub-message flag is set, the stream starts with the message ID converted
 * to network byte order, and Load throws an XDRException if it finds another ID. GetLength sums
 * the sizes Serializer reports for the same parts.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventObjectInfo : XDR.IMessage
{
	public const int nMsgID = 233841338;

	/// <summary>
	/// When true, GetLength, Save and Load all skip the ID header, so the writer and the reader
	/// must set it the same way.
	/// </summary>
	private bool bSubMessageFlag;

	// definition
	public ushort value;
	public byte order;

	public XDRCollectEventObjectInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventObjectInfo";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// value
		n += Serializer.GetUShortLength(value);
		// order
		n += Serializer.GetByteLength(order);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// value
		Serializer.SaveUShort(stream, value);
		// order
		Serializer.SaveByte(stream, order);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRCollectEventObjectInfo.Load() - Invalid message identifier");
			}
		}

		// value
		value = Serializer.LoadUShort(stream);
		// order
		order = Serializer.LoadByte(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
