/*
 * Serializes one ranking entry: two longs, id and scoreValue, an int minimonId, a bool isNPC, and
 * two ints, rewardType and rewardAmount. The order on the stream follows the declaration order,
 * with the message ID in network byte order in front unless the sub-message flag is set. GetLength
 * sums the per-field sizes reported by Serializer, so it tracks Save only while both list the same
 * fields.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRNPCRankingComponent : XDR.IMessage
{
	public const int nMsgID = 171510330;

	/// <summary>
	/// Set through SetSubMessageFlag. When true, GetLength, Save and Load all skip the ID header,
	/// and the reader must use the same setting the writer did.
	/// </summary>
	private bool bSubMessageFlag;

	// definition
	public long id;
	public long scoreValue;
	public int minimonId;
	public bool isNPC;
	public int rewardType;
	public int rewardAmount;

	public XDRNPCRankingComponent()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRNPCRankingComponent";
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
		// minimonId
		n += Serializer.GetIntLength(minimonId);
		// isNPC
		n += Serializer.GetBooleanLength(isNPC);
		// rewardType
		n += Serializer.GetIntLength(rewardType);
		// rewardAmount
		n += Serializer.GetIntLength(rewardAmount);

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
		// minimonId
		Serializer.SaveInt(stream, minimonId);
		// isNPC
		Serializer.SaveBoolean(stream, isNPC);
		// rewardType
		Serializer.SaveInt(stream, rewardType);
		// rewardAmount
		Serializer.SaveInt(stream, rewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Compared before any field is read, so a wrong ID throws and leaves all six fields as
			// they were.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRNPCRankingComponent.Load() - Invalid message identifier");
			}
		}

		// id
		id = Serializer.LoadLong(stream);
		// scoreValue
		scoreValue = Serializer.LoadLong(stream);
		// minimonId
		minimonId = Serializer.LoadInt(stream);
		// isNPC
		isNPC = Serializer.LoadBoolean(stream);
		// rewardType
		rewardType = Serializer.LoadInt(stream);
		// rewardAmount
		rewardAmount = Serializer.LoadInt(stream);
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
