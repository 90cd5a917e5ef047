/// <summary>
/// Pairs a request carrying one int reward ID with a response carrying an int result code and a
/// UTF-8 string, each turning its public fields into bytes on a BinaryWriter and back from a
/// BinaryReader. GetLength, Save and Load walk the same fields in the same order. Each of them
/// first consults bSubMessageFlag: when it is false a big-endian Int32 message ID leads the data,
/// and when it is true the ID is left out. Load throws XDRException when the leading ID is not the
/// class's own.
/// </summary>
public sealed class REQ_LineStickerDownload : XDR.IMessage
{
	public const int nMsgID = 202920522;

	public int stickerRewardId;

	/// <summary>
	/// Save, Load and GetLength all branch on this flag, so writer and reader must agree on it;
	/// otherwise the reader takes the first field's bytes as an ID.
	/// </summary>
	private bool bSubMessageFlag;

	public REQ_LineStickerDownload()
	{

	}

	public override int GetID()
	{
		return 202920522;
	}

	public override string GetName()
	{
		return "REQ_LineStickerDownload";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(202920522);
		}
		return num + XDR.Translator.Serializer.GetIntLength(this.stickerRewardId);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// BinaryWriter writes little-endian, so the ID is swapped to network order first, and
			// Load reverses it with NetworkToHostOrder.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(202920522));
		}
		XDR.Translator.Serializer.SaveInt(stream, this.stickerRewardId);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 202920522)
			{
				throw new XDR.XDRException("REQ_LineStickerDownload.Load() - Invalid message identifier");
			}
		}
		this.stickerRewardId = XDR.Translator.Serializer.LoadInt(stream);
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

public sealed class RES_LineStickerDownload : XDR.IMessage
{
	public const int nMsgID = 260231914;

	public int resultCode;

	public string downloadUrl;

	private bool bSubMessageFlag;

	public RES_LineStickerDownload()
	{

	}

	public override int GetID()
	{
		return 260231914;
	}

	public override string GetName()
	{
		return "RES_LineStickerDownload";
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += XDR.Translator.Serializer.GetIntLength(260231914);
		}
		num += XDR.Translator.Serializer.GetIntLength(this.resultCode);
		// Computed from the current downloadUrl with the same encoding Save uses, so call it only
		// once the field holds its final value.
		return num + XDR.Translator.Serializer.GetStringLength(this.downloadUrl, "utf-8");
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(260231914));
		}
		XDR.Translator.Serializer.SaveInt(stream, this.resultCode);
		XDR.Translator.Serializer.SaveString(stream, this.downloadUrl, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 260231914)
			{
				throw new XDR.XDRException("RES_LineStickerDownload.Load() - Invalid message identifier");
			}
		}
		this.resultCode = XDR.Translator.Serializer.LoadInt(stream);
		this.downloadUrl = XDR.Translator.Serializer.LoadString(stream, "utf-8");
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
