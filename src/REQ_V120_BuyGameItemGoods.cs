/*
 * Builds and parses a purchase request with a user number, a goods number and two event-ID
 * strings. The fields are encoded in a fixed order after an optional big-endian identifier.
 * GetLength, Save and Load each repeat that order, and each checks the sub-message flag to include
 * or skip the header. Both strings use the UTF-8 encoding name, so their encoded size depends on
 * their content and not on their character count.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class REQ_V120_BuyGameItemGoods : IMessage
{
	public const int nMsgID = 202186154;
	private bool bSubMessageFlag;
	public long userNo;
	public uint goodsNo;
	public string discountEventId;
	public string bonusEventId;
	public REQ_V120_BuyGameItemGoods()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 202186154;
	}
	public override string GetName()
	{
		return "REQ_V120_BuyGameItemGoods";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(202186154);
		}
		length += Serializer.GetLongLength(this.userNo);
		length += Serializer.GetUIntLength(this.goodsNo);
		// The encoding name passed here must match the one in Save and Load; otherwise the
		// computed length and the bytes written could differ for non-ASCII text.
		length += Serializer.GetStringLength(this.discountEventId, "utf-8");
		return length + Serializer.GetStringLength(this.bonusEventId, "utf-8");
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(202186154));
		}
		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveUInt(stream, this.goodsNo);
		// The discount ID is written before the bonus ID. Load reads them in the same order, and
		// swapping them on one side would silently exchange the two values.
		Serializer.SaveString(stream, this.discountEventId, "utf-8");
		Serializer.SaveString(stream, this.bonusEventId, "utf-8");
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The check runs only when the header is expected; if it fails, Load throws before any
			// of the four fields is read.
			if (msgId != 202186154)
			{
				throw new XDRException("REQ_V120_BuyGameItemGoods.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
		this.goodsNo = Serializer.LoadUInt(stream);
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
