/// <summary>
/// Serializes an unsigned item ID followed by a counted list of XDRFixedReward sub-messages. Save
/// writes the list's element count as a big-endian Int32 and then each reward in list order. Load
/// clears the list, reads that count and builds one new XDRFixedReward per entry, appending so the
/// order is kept. GetLength counts the same 4-byte prefix plus each reward's own length.
/// </summary>
public sealed class RES_RewardGatherNotify : XDR.IMessage
{
	public const int nMsgID = 178353578;

	public uint itemId;

	public System.Collections.Generic.LinkedList<XDRFixedReward> rewards = new System.Collections.Generic.LinkedList<XDRFixedReward>();

	private bool bSubMessageFlag;

	public RES_RewardGatherNotify()
	{

	}

	public override int GetID()
	{
		return 178353578;
	}

	public override string GetName()
	{
		return "RES_RewardGatherNotify";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(178353578);
		}
		num += XDR.Translator.Serializer.GetUIntLength(this.itemId);
		// Four bytes for the count prefix that Save writes with stream.Write(int); an empty list
		// still costs these 4 bytes.
		num += 4;
		System.Collections.Generic.LinkedList<XDRFixedReward>.Enumerator enumerator = this.rewards.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				XDR.IMessage message = enumerator.Current;
				num += XDR.Translator.Serializer.GetMessageLength(message);
			}
		}
		finally
		{
			((System.IDisposable)enumerator).Dispose();
		}
		return num;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(178353578));
		}
		XDR.Translator.Serializer.SaveUInt(stream, this.itemId);
		// For example, two rewards give the count bytes 00 00 00 02 on the wire.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.rewards.Count));
		System.Collections.Generic.LinkedList<XDRFixedReward>.Enumerator enumerator = this.rewards.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				XDR.IMessage message = enumerator.Current;
				XDR.Translator.Serializer.SaveMessage(stream, message);
			}
		}
		finally
		{
			((System.IDisposable)enumerator).Dispose();
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 178353578)
			{
				throw new XDR.XDRException("RES_RewardGatherNotify.Load() - Invalid message identifier");
			}
		}
		this.itemId = XDR.Translator.Serializer.LoadUInt(stream);
		// Without clearing, loading into a reused instance would append to the rewards from an
		// earlier load.
		this.rewards.Clear();
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A zero or negative count runs no iterations and leaves the list empty.
		for (int i = 0; i < num2; i++)
		{
			XDRFixedReward xDRFixedReward = new XDRFixedReward();
			XDR.Translator.Serializer.LoadMessage(stream, xDRFixedReward);
			this.rewards.AddLast(xDRFixedReward);
		}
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
