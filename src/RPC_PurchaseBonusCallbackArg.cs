/// <summary>
/// Serializes a user number, a UTF-8 string, a bool and one nested XDRFixedReward, in that order,
/// after an optional big-endian ID header. The nested reward is written and read through the
/// serializer's message routines, and GetLength adds that reward's own length to the total.
/// </summary>
public sealed class RPC_PurchaseBonusCallbackArg : XDR.IMessage
{
	public const int nMsgID = 212920474;

	public long userNo;

	public string event_seq;

	public bool only_once;

	/// <summary>
	/// Created up front because Load fills this existing instance in place instead of constructing
	/// a new one.
	/// </summary>
	public XDRFixedReward onPurchaseReward = new XDRFixedReward();

	private bool bSubMessageFlag;

	public RPC_PurchaseBonusCallbackArg()
	{

	}

	public override int GetID()
	{
		return 212920474;
	}

	public override string GetName()
	{
		return "RPC_PurchaseBonusCallbackArg";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(212920474);
		}
		num += XDR.Translator.Serializer.GetLongLength(this.userNo);
		// Depends on event_seq's current value and the same utf-8 encoding Save uses.
		num += XDR.Translator.Serializer.GetStringLength(this.event_seq, "utf-8");
		num += XDR.Translator.Serializer.GetBooleanLength(this.only_once);
		return num + XDR.Translator.Serializer.GetMessageLength(this.onPurchaseReward);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(212920474));
		}
		XDR.Translator.Serializer.SaveLong(stream, this.userNo);
		XDR.Translator.Serializer.SaveString(stream, this.event_seq, "utf-8");
		XDR.Translator.Serializer.SaveBoolean(stream, this.only_once);
		XDR.Translator.Serializer.SaveMessage(stream, this.onPurchaseReward);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 212920474)
			{
				throw new XDR.XDRException("RPC_PurchaseBonusCallbackArg.Load() - Invalid message identifier");
			}
		}
		this.userNo = XDR.Translator.Serializer.LoadLong(stream);
		this.event_seq = XDR.Translator.Serializer.LoadString(stream, "utf-8");
		this.only_once = XDR.Translator.Serializer.LoadBoolean(stream);
		// The reference is passed by value and cannot change here, so code already holding this
		// object sees whatever LoadMessage writes into it.
		XDR.Translator.Serializer.LoadMessage(stream, this.onPurchaseReward);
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
