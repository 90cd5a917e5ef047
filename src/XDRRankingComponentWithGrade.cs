/*
 * Serializes id and scoreValue as longs and then an int grade, the same two leading fields as
 * XDRRankingComponent but under a different message ID. While headers are on, Load rejects one
 * type's stream when it is read as the other. GetLength, Save and Load list the fields in the same
 * order.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRRankingComponentWithGrade : XDR.IMessage
{
	public const int nMsgID = 180220858;

	private bool bSubMessageFlag;

	// definition
	public long id;
	public long scoreValue;
	public int grade;

	public XDRRankingComponentWithGrade()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRRankingComponentWithGrade";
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
		// grade
		n += Serializer.GetIntLength(grade);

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
		// grade
		Serializer.SaveInt(stream, grade);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Checked first, so a mismatch throws before any of the three fields changes.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRRankingComponentWithGrade.Load() - Invalid message identifier");
			}
		}

		// id
		id = Serializer.LoadLong(stream);
		// scoreValue
		scoreValue = Serializer.LoadLong(stream);
		// grade
		grade = Serializer.LoadInt(stream);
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
