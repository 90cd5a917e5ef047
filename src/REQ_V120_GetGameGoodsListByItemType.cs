/*
 * Builds and parses a request for a goods list, keyed by user number and item type. An optional
 * big-endian message identifier comes first, controlled by the sub-message flag that GetLength,
 * Save and Load all check. The user number is followed by the item type, and the three methods
 * keep this order in step.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class REQ_V120_GetGameGoodsListByItemType : IMessage
{
	public const int nMsgID = 134868666;
	private bool bSubMessageFlag;
	public long nUserNo;
	public ushort itemType;
	public REQ_V120_GetGameGoodsListByItemType()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 134868666;
	}
	public override string GetName()
	{
		return "REQ_V120_GetGameGoodsListByItemType";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(134868666);
		}
		// Unlike REQ_GetGameGoodsListByItemType, this message counts a user number ahead of the
		// item type, so the two layouts cannot be read with each other's Load.
		length += Serializer.GetLongLength(this.nUserNo);
		return length + Serializer.GetUShortLength(this.itemType);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(134868666));
		}
		Serializer.SaveLong(stream, this.nUserNo);
		Serializer.SaveUShort(stream, this.itemType);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A wrong identifier raises an XDRException, and no field is touched.
			if (msgId != 134868666)
			{
				throw new XDRException("REQ_V120_GetGameGoodsListByItemType.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Serializer.LoadLong(stream);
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
