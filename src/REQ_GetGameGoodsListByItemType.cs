/*
 * Builds and parses a request that carries only an item type, behind an optional four-byte
 * big-endian identifier. The sub-message flag is shared by GetLength, Save and Load. When the flag
 * is set, those three methods skip the header, so the reader must set the flag the same way as the
 * writer.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class REQ_GetGameGoodsListByItemType : IMessage
{
	public const int nMsgID = 238762442;
	private bool bSubMessageFlag;
	public ushort nItemType;
	public REQ_GetGameGoodsListByItemType()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 238762442;
	}
	public override string GetName()
	{
		return "REQ_GetGameGoodsListByItemType";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			length += Serializer.GetIntLength(238762442);
		}
		// The same item-type field written by Save and read by Load is counted here, so any field
		// added later must be added in all three methods.
		return length + Serializer.GetUShortLength(this.nItemType);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(238762442));
		}
		Serializer.SaveUShort(stream, this.nItemType);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatched identifier stops the load with an XDRException and leaves nItemType
			// unchanged.
			if (msgId != 238762442)
			{
				throw new XDRException("REQ_GetGameGoodsListByItemType.Load() - Invalid message identifier");
			}
		}
		this.nItemType = Serializer.LoadUShort(stream);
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
