/*
 * Serializes an embedded XDRCollectEventPieceInfo followed by a bool collect flag, with the
 * message ID in network byte order in front unless the sub-message flag is set. GetLength sums the
 * header, the nested message's length as reported by Serializer, and the flag, in the order Save
 * writes them.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRCollectEventUserInfoPiece : XDR.IMessage
{
	public const int nMsgID = 87096282;

	private bool bSubMessageFlag;

	// definition
	public XDRCollectEventPieceInfo pieceInfo = new XDRCollectEventPieceInfo();
	public bool collect;

	public XDRCollectEventUserInfoPiece()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRCollectEventUserInfoPiece";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// pieceInfo
		n += Serializer.GetMessageLength(pieceInfo);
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

		// pieceInfo
		Serializer.SaveMessage(stream, pieceInfo);
		// collect
		Serializer.SaveBoolean(stream, collect);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A mismatched ID throws before pieceInfo or collect is read.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRCollectEventUserInfoPiece.Load() - Invalid message identifier");
			}
		}

		// pieceInfo
		Serializer.LoadMessage(stream, pieceInfo);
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
