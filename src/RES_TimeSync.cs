/// <summary>
/// Serializes one long value, serverTimeStamp, after an optional big-endian ID header that
/// bSubMessageFlag suppresses, with GetLength, Save and Load agreeing on that one field.
/// </summary>
public sealed class RES_TimeSync : XDR.IMessage
{
	public const int nMsgID = 255162090;

	public long serverTimeStamp;

	private bool bSubMessageFlag;

	public RES_TimeSync()
	{

	}

	public override int GetID()
	{
		return 255162090;
	}

	public override string GetName()
	{
		return "RES_TimeSync";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(255162090);
		}
		return num + XDR.Translator.Serializer.GetLongLength(this.serverTimeStamp);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(255162090));
		}
		XDR.Translator.Serializer.SaveLong(stream, this.serverTimeStamp);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Read and byte-swapped back from big-endian before the comparison, mirroring how Save
			// wrote it.
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 255162090)
			{
				throw new XDR.XDRException("RES_TimeSync.Load() - Invalid message identifier");
			}
		}
		// Only reached after the ID check passes, or directly when the message was saved without a
		// header.
		this.serverTimeStamp = XDR.Translator.Serializer.LoadLong(stream);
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
