/*
 * Builds and parses a purchase request with the user number, the goods number, a play level and
 * two UTF-8 event-ID strings. After the optional big-endian identifier, the fields follow in that
 * fixed order in GetLength, Save and Load. The sub-message flag controls the header for all three
 * methods.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class REQ_V130_BuyGameItemGoods : IMessage
{
	public const int nMsgID = 208057258;
	private bool bSubMessageFlag;
	public long userNo;
	public uint goodsNo;
	public ushort nPlayLevel;
	public string discountEventId;
	public string bonusEventId;
	public REQ_V130_BuyGameItemGoods()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 208057258;
	}
	public override string GetName()
	{
		return "REQ_V130_BuyGameItemGoods";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(208057258);
		}
		length += Serializer.GetLongLength(this.userNo);
		length += Serializer.GetUIntLength(this.goodsNo);
		// nPlayLevel sits between goodsNo and discountEventId. This is the only layout difference
		// from REQ_V120_BuyGameItemGoods, and it shifts every later field, so a reader built for
		// that message would misread the strings.
		length += Serializer.GetUShortLength(this.nPlayLevel);
		length += Serializer.GetStringLength(this.discountEventId, "utf-8");
		return length + Serializer.GetStringLength(this.bonusEventId, "utf-8");
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(208057258));
		}
		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveUInt(stream, this.goodsNo);
		// The play level must be written at this position because Load reads it right after
		// goodsNo.
		Serializer.SaveUShort(stream, this.nPlayLevel);
		Serializer.SaveString(stream, this.discountEventId, "utf-8");
		Serializer.SaveString(stream, this.bonusEventId, "utf-8");
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Each message class checks its own identifier. A V120 purchase frame handed to this
			// Load fails here with an XDRException instead of being misparsed.
			if (msgId != 208057258)
			{
				throw new XDRException("REQ_V130_BuyGameItemGoods.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
		this.goodsNo = Serializer.LoadUInt(stream);
		this.nPlayLevel = Serializer.LoadUShort(stream);
		this.discountEventId = Serializer.LoadString(stream, "utf-8");
		this.bonusEventId = Serializer.LoadString(stream, "utf-8");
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
