/*
 * Serializes a response of nine scalar fields: four ints, three longs and two booleans, in the
 * order ruby, heart, mailCount, friendCoin, serverTimeStamp, heartRemainSecs, the two flags, then
 * moveBuffRemainMills. GetLength, Save and Load repeat that sequence field for field after an
 * optional message ID. Any field added, removed or moved must change all three methods in step.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class RES_V240_AssetSync : IMessage
{
    public int ruby;
    public int heart;
    public int mailCount;
    public int friendCoin;
    public long serverTimeStamp;
    public long heartRemainSecs;
    public bool isInfiniteHeartEnabled;
    public bool isTimeBaseHeartEnabled;
    /// <summary>
    /// This long is stored and sent after the two booleans, not next to the other longs. Its place
    /// in the sequence is part of the format.
    /// </summary>
    public long moveBuffRemainMills;

	public const int nMsgID = 165653226;
	private bool bSubMessageFlag;

	public RES_V240_AssetSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V240_AssetSync";
	}

	public override int GetLength()
	{
		int nlength = 0;

		if (this.bSubMessageFlag == false)
		{
			nlength += Serializer.GetIntLength(nMsgID);
		}

		// Each Get*Length call here sits at the same position, by type and by field, as its Save*
		// and Load* counterparts below.
		nlength += Serializer.GetIntLength(this.ruby);
		nlength += Serializer.GetIntLength(this.heart);
		nlength += Serializer.GetIntLength(this.mailCount);
		nlength += Serializer.GetIntLength(this.friendCoin);
		nlength += Serializer.GetLongLength(this.serverTimeStamp);
		nlength += Serializer.GetLongLength(this.heartRemainSecs);
		nlength += Serializer.GetBooleanLength(this.isInfiniteHeartEnabled);
		nlength += Serializer.GetBooleanLength(this.isTimeBaseHeartEnabled);
		nlength += Serializer.GetLongLength(this.moveBuffRemainMills);

		return nlength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (this.bSubMessageFlag == false)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, this.ruby);
		Serializer.SaveInt(stream, this.heart);
		Serializer.SaveInt(stream, this.mailCount);
		Serializer.SaveInt(stream, this.friendCoin);
		Serializer.SaveLong(stream, this.serverTimeStamp);
		Serializer.SaveLong(stream, this.heartRemainSecs);
		Serializer.SaveBoolean(stream, this.isInfiniteHeartEnabled);
		Serializer.SaveBoolean(stream, this.isTimeBaseHeartEnabled);
		Serializer.SaveLong(stream, this.moveBuffRemainMills);
	}

	public override void Load(BinaryReader stream)
	{
		if (this.bSubMessageFlag == false)
		{
			int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID) throw new XDRException("RES_V240_AssetSync.Load() - Invalid message identifier");
		}

		// No per-field tags exist, so a value is identified only by its position. Reading heart
		// before ruby, for example, would silently swap the two values.
		this.ruby = Serializer.LoadInt(stream);
		this.heart = Serializer.LoadInt(stream);
		this.mailCount = Serializer.LoadInt(stream);
		this.friendCoin = Serializer.LoadInt(stream);
		this.serverTimeStamp = Serializer.LoadLong(stream);
		this.heartRemainSecs = Serializer.LoadLong(stream);
		this.isInfiniteHeartEnabled = Serializer.LoadBoolean(stream);
		this.isTimeBaseHeartEnabled = Serializer.LoadBoolean(stream);
		this.moveBuffRemainMills = Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
