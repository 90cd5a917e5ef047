/// <summary>
/// Pairs a request of a user number and a UTF-8 coupon string with a response of an int error code
/// and two uint values. Each class writes an optional big-endian ID header, skipped when
/// bSubMessageFlag is set, followed by its fields in declaration order. Load reads them back in
/// that same order after checking the ID.
/// </summary>
public sealed class REQ_UseCoupon : XDR.IMessage
{
	public const int nMsgID = 257561738;

	public long nUserNo;

	public string strCouponNumber;

	private bool bSubMessageFlag;

	public REQ_UseCoupon()
	{

	}

	public override int GetID()
	{
		return 257561738;
	}

	public override string GetName()
	{
		return "REQ_UseCoupon";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(257561738);
		}
		num += XDR.Translator.Serializer.GetLongLength(this.nUserNo);
		// Length follows the coupon string's current contents under utf-8, the encoding Save and
		// Load also pass.
		return num + XDR.Translator.Serializer.GetStringLength(this.strCouponNumber, "utf-8");
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(257561738));
		}
		XDR.Translator.Serializer.SaveLong(stream, this.nUserNo);
		XDR.Translator.Serializer.SaveString(stream, this.strCouponNumber, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 257561738)
			{
				throw new XDR.XDRException("REQ_UseCoupon.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = XDR.Translator.Serializer.LoadLong(stream);
		// Decoded with utf-8 to match SaveString; a different encoding on either side would change
		// the text read back.
		this.strCouponNumber = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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

/// <summary>
/// Response of three 32-bit values: a signed code followed by two unsigned ones, in that wire
/// order.
/// </summary>
public sealed class RES_UseCoupon : XDR.IMessage
{
	public const int nMsgID = 28736650;

	public int nErrCode;

	public uint nCommonRewardType;

	/// <summary>
	/// As a uint, it holds 0 to 4294967295 and cannot carry a negative amount.
	/// </summary>
	public uint nRewardAmount;

	private bool bSubMessageFlag;

	public RES_UseCoupon()
	{

	}

	public override int GetID()
	{
		return 28736650;
	}

	public override string GetName()
	{
		return "RES_UseCoupon";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(28736650);
		}
		num += XDR.Translator.Serializer.GetIntLength(this.nErrCode);
		num += XDR.Translator.Serializer.GetUIntLength(this.nCommonRewardType);
		return num + XDR.Translator.Serializer.GetUIntLength(this.nRewardAmount);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(28736650));
		}
		XDR.Translator.Serializer.SaveInt(stream, this.nErrCode);
		XDR.Translator.Serializer.SaveUInt(stream, this.nCommonRewardType);
		XDR.Translator.Serializer.SaveUInt(stream, this.nRewardAmount);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 28736650)
			{
				throw new XDR.XDRException("RES_UseCoupon.Load() - Invalid message identifier");
			}
		}
		// nErrCode goes through LoadInt and the next two fields through LoadUInt, pairing call for
		// call with SaveInt and SaveUInt in Save.
		this.nErrCode = XDR.Translator.Serializer.LoadInt(stream);
		this.nCommonRewardType = XDR.Translator.Serializer.LoadUInt(stream);
		this.nRewardAmount = XDR.Translator.Serializer.LoadUInt(stream);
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
