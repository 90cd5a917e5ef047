/*
 * Carries a list of XDRCollectEventObjectInfo records as one message. The message is an optional
 * ID header converted to network byte order, then a four-byte element count, then each element
 * written by Serializer.SaveMessage. GetLength adds up the same parts in the same order. Load
 * rebuilds the list from the count in stream order.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventObjectInfoList : XDR.IMessage
{
	public const int nMsgID = 43401466;

	private bool bSubMessageFlag;

	// definition
	public List<XDRCollectEventObjectInfo> listObject = new List<XDRCollectEventObjectInfo>();

	public XDRCollectEventObjectInfoList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventObjectInfoList";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// listObject
		n += 4;
		// The four bytes added just before this loop are the element count, which Save writes as
		// an int. Each element then adds what Serializer.GetMessageLength returns for it.
		foreach (IMessage val in listObject)
		{
			n += Serializer.GetMessageLength(val);
		}

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// listObject
		stream.Write(IPAddress.HostToNetworkOrder(listObject.Count));
		foreach (IMessage val in listObject)
		{
			Serializer.SaveMessage(stream, val);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRCollectEventObjectInfoList.Load() - Invalid message identifier");
			}
		}


		// listObject
		listObject.Clear();
		// The list was cleared first, so a zero or negative count leaves it empty. A stream that
		// ends mid-list leaves only the elements read before the exception.
		int listObjectLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < listObjectLength; ++i)
		{
			XDRCollectEventObjectInfo listObjectElement = new XDRCollectEventObjectInfo();
			Serializer.LoadMessage(stream, listObjectElement);
			listObject.Add(listObjectElement);
		}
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
