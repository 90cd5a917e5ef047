/*
 * Builds and parses the reply to a V120 item purchase: an error code, a ruby amount, an item type,
 * an item count and a bought-item count. The fields follow an optional big-endian message
 * identifier that the sub-message flag controls. GetLength, Save and Load all walk the fields in
 * this one order.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class RES_V120_BuyGameItemGoods : IMessage
{
	public const int nMsgID = 23171226;
	private bool bSubMessageFlag;
	public int nErrCode;
	public uint nRuby;
	public ushort nItemType;
	public uint nItemCount;
	public uint nBuyItemCount;
	public RES_V120_BuyGameItemGoods()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 23171226;
	}
	public override string GetName()
	{
		return "RES_V120_BuyGameItemGoods";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(23171226);
		}
		// The error code is sized first, matching its position in Save and Load.
		length += Serializer.GetIntLength(this.nErrCode);
		length += Serializer.GetUIntLength(this.nRuby);
		// nItemType is the only ushort among these fields; the others are 32-bit int or uint. The
		// length therefore depends on each field's declared Serializer type.
		length += Serializer.GetUShortLength(this.nItemType);
		length += Serializer.GetUIntLength(this.nItemCount);
		return length + Serializer.GetUIntLength(this.nBuyItemCount);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(23171226));
		}
		Serializer.SaveInt(stream, this.nErrCode);
		Serializer.SaveUInt(stream, this.nRuby);
		Serializer.SaveUShort(stream, this.nItemType);
		// nItemCount is written before nBuyItemCount. Both are uint, so swapping them on one side
		// would still parse but would exchange their values without any error.
		Serializer.SaveUInt(stream, this.nItemCount);
		Serializer.SaveUInt(stream, this.nBuyItemCount);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatched identifier raises an XDRException before any field is assigned.
			if (msgId != 23171226)
			{
				throw new XDRException("RES_V120_BuyGameItemGoods.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Serializer.LoadInt(stream);
		this.nRuby = Serializer.LoadUInt(stream);
		this.nItemType = Serializer.LoadUShort(stream);
		this.nItemCount = Serializer.LoadUInt(stream);
		this.nBuyItemCount = Serializer.LoadUInt(stream);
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
