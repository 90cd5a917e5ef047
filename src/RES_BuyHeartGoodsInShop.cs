/*
 * Builds and parses the reply to a heart-goods purchase: an error code, a heart count, a ruby
 * amount and a bought-item count. The reply carries a big-endian message identifier unless the
 * sub-message flag is set. GetLength sizes the fields in the same order that Save writes them and
 * Load reads them.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class RES_BuyHeartGoodsInShop : IMessage
{
	public const int nMsgID = 57144362;
	private bool bSubMessageFlag;
	public int nErrCode;
	public ushort nHeart;
	public uint nRuby;
	public ushort nBuyItemCount;
	public RES_BuyHeartGoodsInShop()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 57144362;
	}
	public override string GetName()
	{
		return "RES_BuyHeartGoodsInShop";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(57144362);
		}
		// The error code comes first, so a reader can take it before the balance fields, which
		// follow it in a fixed order.
		length += Serializer.GetIntLength(this.nErrCode);
		length += Serializer.GetUShortLength(this.nHeart);
		length += Serializer.GetUIntLength(this.nRuby);
		return length + Serializer.GetUShortLength(this.nBuyItemCount);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(57144362));
		}
		Serializer.SaveInt(stream, this.nErrCode);
		// nHeart and nBuyItemCount are ushort, but nRuby is uint. Each field must keep the same
		// Serializer type in all three methods, or the byte layout will diverge.
		Serializer.SaveUShort(stream, this.nHeart);
		Serializer.SaveUInt(stream, this.nRuby);
		Serializer.SaveUShort(stream, this.nBuyItemCount);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// If the identifier does not match, an XDRException is thrown and the four fields keep
			// their previous values.
			if (msgId != 57144362)
			{
				throw new XDRException("RES_BuyHeartGoodsInShop.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Serializer.LoadInt(stream);
		this.nHeart = Serializer.LoadUShort(stream);
		this.nRuby = Serializer.LoadUInt(stream);
		this.nBuyItemCount = Serializer.LoadUShort(stream);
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
