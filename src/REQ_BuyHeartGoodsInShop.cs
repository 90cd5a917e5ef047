/*
 * Builds and parses a request that carries a user number and a goods number. GetLength, Save and
 * Load take the fields in the same order: an optional four-byte big-endian message identifier,
 * then nUserNo, then nGoodsNo. The sub-message flag decides for all three methods whether that
 * identifier is present. The writing side and the reading side must therefore set the flag the
 * same way.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;
public sealed class REQ_BuyHeartGoodsInShop : IMessage
{
	public const int nMsgID = 126917130;
	private bool bSubMessageFlag;
	public long nUserNo;
	public uint nGoodsNo;
	public REQ_BuyHeartGoodsInShop()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 126917130;
	}
	public override string GetName()
	{
		return "REQ_BuyHeartGoodsInShop";
	}
	public override int GetLength()
	{
		int length = 0;
		if (!this.bSubMessageFlag)
		{
			// The header is counted only when the flag is false, which matches the condition in
			// Save and Load, so the length equals the bytes Save emits.
			length += Serializer.GetIntLength(126917130);
		}
		length += Serializer.GetLongLength(this.nUserNo);
		return length + Serializer.GetUIntLength(this.nGoodsNo);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// HostToNetworkOrder turns the constant into big-endian, so the header's bytes are the
			// same on any host.
			stream.Write(IPAddress.HostToNetworkOrder(126917130));
		}
		Serializer.SaveLong(stream, this.nUserNo);
		Serializer.SaveUInt(stream, this.nGoodsNo);
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// If the identifier does not match, an XDRException is thrown before either field is
			// assigned, and the instance keeps its earlier values.
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != 126917130)
			{
				throw new XDRException("REQ_BuyHeartGoodsInShop.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Serializer.LoadLong(stream);
		this.nGoodsNo = Serializer.LoadUInt(stream);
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
