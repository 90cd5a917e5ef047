/// <summary>
/// Writes and reads a request made of a user number (long), a one-byte money type and two ushort
/// values, a cost and a stage number. GetLength, Save and Load each handle nUserNo, nOpenMoneyType,
/// nOpenCost and nUnlockStage in that order, after an optional big-endian ID header that
/// bSubMessageFlag turns off. Changing one method's order without the others misaligns every later
/// field.
/// </summary>
public sealed class REQ_StageOpen : XDR.IMessage
{
	public const int nMsgID = 178241530;

	public long nUserNo;

	public byte nOpenMoneyType;

	/// <summary>
	/// Holds 0 to 65535; casting a larger int into it wraps, e.g. 70000 becomes 4464.
	/// </summary>
	public ushort nOpenCost;

	public ushort nUnlockStage;

	private bool bSubMessageFlag;

	public REQ_StageOpen()
	{

	}

	public override int GetID()
	{
		return 178241530;
	}

	public override string GetName()
	{
		return "REQ_StageOpen";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(178241530);
		}
		num += XDR.Translator.Serializer.GetLongLength(this.nUserNo);
		num += XDR.Translator.Serializer.GetByteLength(this.nOpenMoneyType);
		num += XDR.Translator.Serializer.GetUShortLength(this.nOpenCost);
		return num + XDR.Translator.Serializer.GetUShortLength(this.nUnlockStage);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(178241530));
		}
		XDR.Translator.Serializer.SaveLong(stream, this.nUserNo);
		XDR.Translator.Serializer.SaveByte(stream, this.nOpenMoneyType);
		XDR.Translator.Serializer.SaveUShort(stream, this.nOpenCost);
		XDR.Translator.Serializer.SaveUShort(stream, this.nUnlockStage);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 178241530)
			{
				// Thrown before any field is read, so a rejected stream leaves all four fields
				// unchanged.
				throw new XDR.XDRException("REQ_StageOpen.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = XDR.Translator.Serializer.LoadLong(stream);
		this.nOpenMoneyType = XDR.Translator.Serializer.LoadByte(stream);
		this.nOpenCost = XDR.Translator.Serializer.LoadUShort(stream);
		this.nUnlockStage = XDR.Translator.Serializer.LoadUShort(stream);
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
