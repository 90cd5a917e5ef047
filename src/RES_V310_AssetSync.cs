/// <summary>
/// Serializes a snapshot of ten values: five ints (ruby, heart, mailCount, friendCoin,
/// treasureCoin), two longs (serverTimeStamp, heartRemainSecs), two bools and a final long,
/// moveBuffRemainMills. GetLength, Save and Load each list these fields in the same order after an
/// optional big-endian ID header, so adding or moving a field means changing all three identically.
/// A mismatched ID makes Load throw before any field changes.
/// </summary>
public sealed class RES_V310_AssetSync : XDR.IMessage
{
	public const int nMsgID = 243036330;

	public int ruby;

	public int heart;

	public int mailCount;

	public int friendCoin;

	public int treasureCoin;

	public long serverTimeStamp;

	public long heartRemainSecs;

	public bool isInfiniteHeartEnabled;

	public bool isTimeBaseHeartEnabled;

	public long moveBuffRemainMills;

	private bool bSubMessageFlag;

	public RES_V310_AssetSync()
	{

	}

	public override int GetID()
	{
		return 243036330;
	}

	public override string GetName()
	{
		return "RES_V310_AssetSync";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(243036330);
		}
		num += XDR.Translator.Serializer.GetIntLength(this.ruby);
		num += XDR.Translator.Serializer.GetIntLength(this.heart);
		num += XDR.Translator.Serializer.GetIntLength(this.mailCount);
		num += XDR.Translator.Serializer.GetIntLength(this.friendCoin);
		num += XDR.Translator.Serializer.GetIntLength(this.treasureCoin);
		num += XDR.Translator.Serializer.GetLongLength(this.serverTimeStamp);
		num += XDR.Translator.Serializer.GetLongLength(this.heartRemainSecs);
		// The two booleans sit between heartRemainSecs and moveBuffRemainMills on the wire; a
		// reader that expects them last would misread the final long.
		num += XDR.Translator.Serializer.GetBooleanLength(this.isInfiniteHeartEnabled);
		num += XDR.Translator.Serializer.GetBooleanLength(this.isTimeBaseHeartEnabled);
		return num + XDR.Translator.Serializer.GetLongLength(this.moveBuffRemainMills);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(243036330));
		}
		// Write order is the wire format: Load reads back in exactly this sequence, so swapping
		// ruby and heart here without swapping them in Load would silently exchange the two
		// values.
		XDR.Translator.Serializer.SaveInt(stream, this.ruby);
		XDR.Translator.Serializer.SaveInt(stream, this.heart);
		XDR.Translator.Serializer.SaveInt(stream, this.mailCount);
		XDR.Translator.Serializer.SaveInt(stream, this.friendCoin);
		XDR.Translator.Serializer.SaveInt(stream, this.treasureCoin);
		XDR.Translator.Serializer.SaveLong(stream, this.serverTimeStamp);
		XDR.Translator.Serializer.SaveLong(stream, this.heartRemainSecs);
		XDR.Translator.Serializer.SaveBoolean(stream, this.isInfiniteHeartEnabled);
		XDR.Translator.Serializer.SaveBoolean(stream, this.isTimeBaseHeartEnabled);
		XDR.Translator.Serializer.SaveLong(stream, this.moveBuffRemainMills);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 243036330)
			{
				throw new XDR.XDRException("RES_V310_AssetSync.Load() - Invalid message identifier");
			}
		}
		this.ruby = XDR.Translator.Serializer.LoadInt(stream);
		this.heart = XDR.Translator.Serializer.LoadInt(stream);
		this.mailCount = XDR.Translator.Serializer.LoadInt(stream);
		this.friendCoin = XDR.Translator.Serializer.LoadInt(stream);
		this.treasureCoin = XDR.Translator.Serializer.LoadInt(stream);
		this.serverTimeStamp = XDR.Translator.Serializer.LoadLong(stream);
		this.heartRemainSecs = XDR.Translator.Serializer.LoadLong(stream);
		this.isInfiniteHeartEnabled = XDR.Translator.Serializer.LoadBoolean(stream);
		this.isTimeBaseHeartEnabled = XDR.Translator.Serializer.LoadBoolean(stream);
		// Last field read; any bytes after it are left in the stream for the caller.
		this.moveBuffRemainMills = XDR.Translator.Serializer.LoadLong(stream);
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
