/// <summary>
/// Serializes a single int error code, preceded by a big-endian ID header unless bSubMessageFlag is
/// set; GetLength counts the header only in that same case, so its result matches the bytes Save
/// writes.
/// </summary>
public sealed class RES_Error : XDR.IMessage
{
	public const int nMsgID = 141432410;

	public int nErrorCode;

	private bool bSubMessageFlag;

	public RES_Error()
	{

	}

	public override int GetID()
	{
		return 141432410;
	}

	public override string GetName()
	{
		return "RES_Error";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(141432410);
		}
		return num + XDR.Translator.Serializer.GetIntLength(this.nErrorCode);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(141432410));
		}
		XDR.Translator.Serializer.SaveInt(stream, this.nErrorCode);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 141432410)
			{
				// Raised when the first four bytes, read as a big-endian Int32, are not this
				// class's ID; nErrorCode is then left as it was.
				throw new XDR.XDRException("RES_Error.Load() - Invalid message identifier");
			}
		}
		this.nErrorCode = XDR.Translator.Serializer.LoadInt(stream);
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
