/// <summary>
/// Serializes a single bool flag, isCouponEnable, after an optional big-endian ID header;
/// GetLength, Save and Load all branch on bSubMessageFlag in the same way, so the counted size
/// matches the written bytes.
/// </summary>
public sealed class RES_V1_CouponEnable : XDR.IMessage
{
	public const int nMsgID = 199900074;

	public bool isCouponEnable;

	private bool bSubMessageFlag;

	public RES_V1_CouponEnable()
	{

	}

	public override int GetID()
	{
		return 199900074;
	}

	public override string GetName()
	{
		return "RES_V1_CouponEnable";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(199900074);
		}
		return num + XDR.Translator.Serializer.GetBooleanLength(this.isCouponEnable);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(199900074));
		}
		XDR.Translator.Serializer.SaveBoolean(stream, this.isCouponEnable);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 199900074)
			{
				throw new XDR.XDRException("RES_V1_CouponEnable.Load() - Invalid message identifier");
			}
		}
		// Read with the serializer's boolean decoding, the counterpart of SaveBoolean in Save; the
		// two must stay paired or the number of bytes read differs from the number written.
		this.isCouponEnable = XDR.Translator.Serializer.LoadBoolean(stream);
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
