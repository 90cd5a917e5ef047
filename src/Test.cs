/// <summary>
/// Two one-field messages with identical layouts: each holds an int nCount, written after an
/// optional big-endian ID header. Only the ID differs between request and response, so Load's ID
/// check is the sole thing telling them apart on the wire. A REQ_Test stream fed to RES_Test.Load
/// throws XDRException.
/// </summary>
public sealed class REQ_Test : XDR.IMessage
{
	public const int nMsgID = 264228490;

	public int nCount;

	/// <summary>
	/// When true, the header is skipped in all three methods, so the bytes are just the nCount
	/// encoding and no ID check guards Load.
	/// </summary>
	private bool bSubMessageFlag;

	public REQ_Test()
	{

	}

	public override int GetID()
	{
		return 264228490;
	}

	public override string GetName()
	{
		return "REQ_Test";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(264228490);
		}
		return num + XDR.Translator.Serializer.GetIntLength(this.nCount);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(264228490));
		}
		XDR.Translator.Serializer.SaveInt(stream, this.nCount);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 264228490)
			{
				throw new XDR.XDRException("REQ_Test.Load() - Invalid message identifier");
			}
		}
		this.nCount = XDR.Translator.Serializer.LoadInt(stream);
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
/// Same field layout as REQ_Test under a different ID; GetLength, Save and Load here treat nCount
/// just as REQ_Test does.
/// </summary>
public sealed class RES_Test : XDR.IMessage
{
	public const int nMsgID = 264220298;

	public int nCount;

	private bool bSubMessageFlag;

	public RES_Test()
	{

	}

	public override int GetID()
	{
		return 264220298;
	}

	public override string GetName()
	{
		return "RES_Test";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(264220298);
		}
		return num + XDR.Translator.Serializer.GetIntLength(this.nCount);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(264220298));
		}
		XDR.Translator.Serializer.SaveInt(stream, this.nCount);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		// With the flag set no ID is read or checked, so any stream is accepted here, including
		// one that began with another message's ID.
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 264220298)
			{
				throw new XDR.XDRException("RES_Test.Load() - Invalid message identifier");
			}
		}
		this.nCount = XDR.Translator.Serializer.LoadInt(stream);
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
