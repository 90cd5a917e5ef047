/*
 * Serializes a uint rubyGoodsId followed by an embedded XDRFixedReward message, behind the message
 * ID in network byte order unless the sub-message flag is set. The nested reward is sized, written
 * and read by Serializer's message helpers, so GetLength here includes its length as reported
 * through them.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRRubyGoodsComponent : XDR.IMessage
{
	public const int nMsgID = 17425146;

	private bool bSubMessageFlag;

	// definition
	public uint rubyGoodsId;
	/// <summary>
	/// Load fills this instance in place rather than assigning a new one.
	/// </summary>
	public XDRFixedReward onPurchaseReward = new XDRFixedReward();

	public XDRRubyGoodsComponent()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRRubyGoodsComponent";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// rubyGoodsId
		n += Serializer.GetUIntLength(rubyGoodsId);
		// onPurchaseReward
		n += Serializer.GetMessageLength(onPurchaseReward);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// rubyGoodsId
		Serializer.SaveUInt(stream, rubyGoodsId);
		// onPurchaseReward
		Serializer.SaveMessage(stream, onPurchaseReward);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A wrong ID throws before rubyGoodsId or the reward is read.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRRubyGoodsComponent.Load() - Invalid message identifier");
			}
		}

		// rubyGoodsId
		rubyGoodsId = Serializer.LoadUInt(stream);
		// onPurchaseReward
		Serializer.LoadMessage(stream, onPurchaseReward);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
