/*
 * Builds and parses the reply to a V130 item purchase. The reply has the same five fields, in the
 * same order, as RES_V120_BuyGameItemGoods: an error code, a ruby amount, an item type, an item
 * count and a bought-item count. Only its identifier differs. The sub-message flag decides whether
 * GetLength, Save and Load include the four-byte big-endian header.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class RES_V130_BuyGameItemGoods : IMessage
{
	public const int nMsgID = 24219690;
	private bool bSubMessageFlag;
	public int nErrCode;
	public uint nRuby;
	public ushort nItemType;
	public uint nItemCount;
	public uint nBuyItemCount;
	public RES_V130_BuyGameItemGoods()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 24219690;
	}
	public override string GetName()
	{
		return "RES_V130_BuyGameItemGoods";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(24219690);
		}
		// The fields are sized in the same order that Save writes them and Load reads them.
		length += Serializer.GetIntLength(this.nErrCode);
		length += Serializer.GetUIntLength(this.nRuby);
		length += Serializer.GetUShortLength(this.nItemType);
		length += Serializer.GetUIntLength(this.nItemCount);
		return length + Serializer.GetUIntLength(this.nBuyItemCount);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// This identifier is what sets the frame apart from the V120 reply, since the field
			// bytes after it have the same layout.
			stream.Write(IPAddress.HostToNetworkOrder(24219690));
		}
		Serializer.SaveInt(stream, this.nErrCode);
		Serializer.SaveUInt(stream, this.nRuby);
		Serializer.SaveUShort(stream, this.nItemType);
		Serializer.SaveUInt(stream, this.nItemCount);
		Serializer.SaveUInt(stream, this.nBuyItemCount);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A V120 reply fed into this Load fails here with an XDRException, even though its
			// body would otherwise parse.
			if (msgId != 24219690)
			{
				throw new XDRException("RES_V130_BuyGameItemGoods.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Serializer.LoadInt(stream);
		this.nRuby = Serializer.LoadUInt(stream);
		this.nItemType = Serializer.LoadUShort(stream);
		// nItemCount is read before nBuyItemCount, mirroring Save. Both are uint, so an ordering
		// slip would not be caught at load time.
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
