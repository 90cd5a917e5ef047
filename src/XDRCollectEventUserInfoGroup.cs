/*
 * Serializes a group record: a byte groupId, two bool flags, and a list of
 * XDRCollectEventUserInfoPiece messages. On the wire the order is groupId, complete,
 * rewardReceive, then a four-byte count and the pieces, which differs from the field declaration
 * order. GetLength, Save and Load all follow the wire order, so a new field must go into all three
 * at the same position. An ID header in network byte order comes first unless the sub-message flag
 * is set.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventUserInfoGroup : XDR.IMessage
{
	public const int nMsgID = 114048458;

	private bool bSubMessageFlag;

	// definition
	public byte groupId;
	/// <summary>
	/// Declared before the two flags but written after them. Load replaces its contents rather than
	/// appending to them.
	/// </summary>
	public List<XDRCollectEventUserInfoPiece> listPiece = new List<XDRCollectEventUserInfoPiece>();
	public bool complete;
	public bool rewardReceive;

	public XDRCollectEventUserInfoGroup()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventUserInfoGroup";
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
		// listPiece
		n += 4;
		foreach (IMessage val in listPiece)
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
		// listPiece
		stream.Write(IPAddress.HostToNetworkOrder(listPiece.Count));
		foreach (IMessage val in listPiece)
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
				throw new XDRException("XDRCollectEventUserInfoGroup.Load() - Invalid message identifier");
			}
		}


		// groupId
		groupId = Serializer.LoadByte(stream);
		// complete
		complete = Serializer.LoadBoolean(stream);
		// rewardReceive
		rewardReceive = Serializer.LoadBoolean(stream);
		// listPiece
		listPiece.Clear();
		// A count of zero or less loads no pieces. Each piece is a fresh object filled by
		// Serializer.LoadMessage, so piece objects held from before the load no longer appear in
		// the list.
		int listPieceLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < listPieceLength; ++i)
		{
			XDRCollectEventUserInfoPiece listPieceElement = new XDRCollectEventUserInfoPiece();
			Serializer.LoadMessage(stream, listPieceElement);
			listPiece.Add(listPieceElement);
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
