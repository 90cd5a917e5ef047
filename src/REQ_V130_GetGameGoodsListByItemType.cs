/*
 * Builds and parses a goods-list request that carries a user number, a goods type and an item
 * type. The fields come after an optional big-endian message identifier that the sub-message flag
 * switches on or off. GetLength, Save and Load keep the same field order and the same header
 * condition.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class REQ_V130_GetGameGoodsListByItemType : IMessage
{
	public const int nMsgID = 156907818;
	private bool bSubMessageFlag;
	public long nUserNo;
	public int nGoodsType;
	public ushort itemType;
	public REQ_V130_GetGameGoodsListByItemType()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 156907818;
	}
	public override string GetName()
	{
		return "REQ_V130_GetGameGoodsListByItemType";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(156907818);
		}
		length += Serializer.GetLongLength(this.nUserNo);
		// nGoodsType is a signed int placed between nUserNo and itemType. This insertion separates
		// the layout from REQ_V120_GetGameGoodsListByItemType.
		length += Serializer.GetIntLength(this.nGoodsType);
		return length + Serializer.GetUShortLength(this.itemType);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(156907818));
		}
		Serializer.SaveLong(stream, this.nUserNo);
		// The order written here (long, int, ushort) is the order Load expects. Reordering one
		// side would shift every later byte.
		Serializer.SaveInt(stream, this.nGoodsType);
		Serializer.SaveUShort(stream, this.itemType);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// An unexpected identifier aborts the load with an XDRException before any field is
			// read.
			if (msgId != 156907818)
			{
				throw new XDRException("REQ_V130_GetGameGoodsListByItemType.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Serializer.LoadLong(stream);
		this.nGoodsType = Serializer.LoadInt(stream);
		this.itemType = Serializer.LoadUShort(stream);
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
