/// <summary>
/// Holds a request with a user number and a stage number, and a response with a stage number plus a
/// list of STAGE_OPEN_PRICEINFO sub-messages. Both follow the same pattern: an optional big-endian
/// ID header governed by bSubMessageFlag, then the fields, with GetLength, Save and Load agreeing
/// on order. In the response the list goes on the wire before nUnlockStage, even though that field
/// is declared first. The list is written as a big-endian Int32 count followed by each element.
/// </summary>
public sealed class REQ_StageOpenEnableInfo : XDR.IMessage
{
	public const int nMsgID = 230570922;

	public long nUserNo;

	/// <summary>
	/// Ranges from 0 to 65535 and is written by SaveUShort after the long nUserNo.
	/// </summary>
	public ushort nUnlockStage;

	private bool bSubMessageFlag;

	public REQ_StageOpenEnableInfo()
	{

	}

	public override int GetID()
	{
		return 230570922;
	}

	public override string GetName()
	{
		return "REQ_StageOpenEnableInfo";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(230570922);
		}
		num += XDR.Translator.Serializer.GetLongLength(this.nUserNo);
		return num + XDR.Translator.Serializer.GetUShortLength(this.nUnlockStage);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(230570922));
		}
		XDR.Translator.Serializer.SaveLong(stream, this.nUserNo);
		XDR.Translator.Serializer.SaveUShort(stream, this.nUnlockStage);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 230570922)
			{
				throw new XDR.XDRException("REQ_StageOpenEnableInfo.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = XDR.Translator.Serializer.LoadLong(stream);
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

public sealed class RES_StageOpenEnableInfo : XDR.IMessage
{
	public const int nMsgID = 238455434;

	public ushort nUnlockStage;

	public System.Collections.Generic.List<STAGE_OPEN_PRICEINFO> lstStageOpenPriceInfo = new System.Collections.Generic.List<STAGE_OPEN_PRICEINFO>();

	private bool bSubMessageFlag;

	public RES_StageOpenEnableInfo()
	{

	}

	public override int GetID()
	{
		return 238455434;
	}

	public override string GetName()
	{
		return "RES_StageOpenEnableInfo";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(238455434);
		}
		// Four bytes for the Int32 element count Save writes; counted even when the list is empty.
		num += 4;
		System.Collections.Generic.List<STAGE_OPEN_PRICEINFO>.Enumerator enumerator = this.lstStageOpenPriceInfo.GetEnumerator();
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
		// Counted last to match its place after the list in Save and Load.
		return num + XDR.Translator.Serializer.GetUShortLength(this.nUnlockStage);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(238455434));
		}
		// Count prefix, e.g. 3 entries give 00 00 00 03; Load relies on it to know how many
		// elements to read.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.lstStageOpenPriceInfo.Count));
		System.Collections.Generic.List<STAGE_OPEN_PRICEINFO>.Enumerator enumerator = this.lstStageOpenPriceInfo.GetEnumerator();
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
		// Written after the list, not first as declared; Load must read it in this same position.
		XDR.Translator.Serializer.SaveUShort(stream, this.nUnlockStage);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 238455434)
			{
				throw new XDR.XDRException("RES_StageOpenEnableInfo.Load() - Invalid message identifier");
			}
		}
		// Clears first so a reused instance does not keep entries from an earlier load; if the
		// count read next is zero or negative, the list stays empty.
		this.lstStageOpenPriceInfo.Clear();
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			STAGE_OPEN_PRICEINFO sTAGE_OPEN_PRICEINFO = new STAGE_OPEN_PRICEINFO();
			// Each element is a fresh object filled by LoadMessage and then appended, keeping wire
			// order.
			XDR.Translator.Serializer.LoadMessage(stream, sTAGE_OPEN_PRICEINFO);
			this.lstStageOpenPriceInfo.Add(sTAGE_OPEN_PRICEINFO);
		}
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
