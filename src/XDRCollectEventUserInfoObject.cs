/*
 * Pairs an embedded XDRCollectEventObjectInfo with a bool collect flag and serializes them in that
 * order, after an optional network-order ID header. The nested record is sized, written and read
 * through Serializer's message helpers.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventUserInfoObject : XDR.IMessage
{
	public const int nMsgID = 259055162;

	private bool bSubMessageFlag;

	// definition
	public XDRCollectEventObjectInfo objectInfo = new XDRCollectEventObjectInfo();
	public bool collect;

	public XDRCollectEventUserInfoObject()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventUserInfoObject";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// objectInfo
		n += Serializer.GetMessageLength(objectInfo);
		// collect
		n += Serializer.GetBooleanLength(collect);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// objectInfo
		Serializer.SaveMessage(stream, objectInfo);
		// collect
		Serializer.SaveBoolean(stream, collect);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The ID is checked before any field is read, so a mismatch leaves objectInfo and
			// collect unchanged.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRCollectEventUserInfoObject.Load() - Invalid message identifier");
			}
		}

		// objectInfo
		Serializer.LoadMessage(stream, objectInfo);
		// collect
		collect = Serializer.LoadBoolean(stream);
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
