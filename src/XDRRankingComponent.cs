/*
 * Serializes a pair of longs, id then scoreValue, to and from a binary stream. The pair is
 * preceded by the message ID in network byte order unless the sub-message flag is set. GetLength
 * sums the sizes Serializer reports for those same parts.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRRankingComponent : XDR.IMessage
{
	public const int nMsgID = 152358842;

	/// <summary>
	/// Starts false, which puts the ID header in.
	/// </summary>
	private bool bSubMessageFlag;

	// definition
	public long id;
	public long scoreValue;

	public XDRRankingComponent()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRRankingComponent";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// id
		n += Serializer.GetLongLength(id);
		// scoreValue
		n += Serializer.GetLongLength(scoreValue);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// id
		Serializer.SaveLong(stream, id);
		// scoreValue
		Serializer.SaveLong(stream, scoreValue);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Reading the ID first means a stream holding some other message throws an
			// XDRException before id or scoreValue is overwritten.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRRankingComponent.Load() - Invalid message identifier");
			}
		}

		// id
		id = Serializer.LoadLong(stream);
		// scoreValue
		scoreValue = Serializer.LoadLong(stream);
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
