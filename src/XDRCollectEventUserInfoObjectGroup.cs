/*
 * Serializes a group of XDRCollectEventUserInfoObject entries together with a byte groupId and two
 * bool flags. After an optional network-order ID header, the stream holds groupId, complete,
 * rewardReceive, a four-byte element count and then each entry through Serializer.SaveMessage.
 * GetLength counts those same parts, so any layout change has to be made in GetLength, Save and
 * Load together.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventUserInfoObjectGroup : XDR.IMessage
{
	public const int nMsgID = 8444218;

	private bool bSubMessageFlag;

	// definition
	public byte groupId;
	/// <summary>
	/// Written last, after both flags, even though it is declared between groupId and them.
	/// </summary>
	public List<XDRCollectEventUserInfoObject> listObject = new List<XDRCollectEventUserInfoObject>();
	public bool complete;
	public bool rewardReceive;

	public XDRCollectEventUserInfoObjectGroup()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventUserInfoObjectGroup";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// groupId
		n += Serializer.GetByteLength(groupId);
		// complete
		n += Serializer.GetBooleanLength(complete);
		// rewardReceive
		n += Serializer.GetBooleanLength(rewardReceive);
		// listObject
		n += 4;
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

		// groupId
		Serializer.SaveByte(stream, groupId);
		// complete
		Serializer.SaveBoolean(stream, complete);
		// rewardReceive
		Serializer.SaveBoolean(stream, rewardReceive);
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
			// Checked before any field changes, so a wrong ID leaves this group as it was.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRCollectEventUserInfoObjectGroup.Load() - Invalid message identifier");
			}
		}


		// groupId
		groupId = Serializer.LoadByte(stream);
		// complete
		complete = Serializer.LoadBoolean(stream);
		// rewardReceive
		rewardReceive = Serializer.LoadBoolean(stream);
		// listObject
		listObject.Clear();
		// Each entry is a new object, filled by Serializer.LoadMessage and appended in stream
		// order. Because the list was cleared first, a count of zero or less leaves it empty.
		int listObjectLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < listObjectLength; ++i)
		{
			XDRCollectEventUserInfoObject listObjectElement = new XDRCollectEventUserInfoObject();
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
