using System;
using System.Collections.Generic;
using System.IO;
using XDR;
using XDR.Translator;
using System.Net;

/// <summary>
/// Response carrying the goods for one item type. On the wire it holds the ID (top-level only),
/// itemType, the two event-ID strings, then a counted list of goods. GetLength, Save and Load must
/// walk the fields in this same order, or every field after the first mismatch is misread.
/// </summary>
public sealed class RES_V130_GetGameGoodsListByItemType : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 156373338;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the itemType field for the sub-packet.
	public uint itemType;
	// Summary:
	//     Defines the discountEventId field for the sub-packet.
	public string discountEventId;
	// Summary:
	//     Defines the bonusEventId field for the sub-packet.
	public string bonusEventId;
	// Summary:
	//     Defines the goods field for the sub-packet.
	public List<GAMEGOODS_V120> goods;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V130_GetGameGoodsListByItemType()
	{
		this.bSubMessageFlag = false;
		// Load fills this list in place and Save reads its Count, so the list must never be null.
		// Setting it to null makes both of them throw.
		this.goods = new List<GAMEGOODS_V120>();
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		// Readers tell messages apart by this value, so nMsgID must be unique among all messages
		// and must match the definition on the other end.
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V130_GetGameGoodsListByItemType";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		// A sub-message is written inside its parent without its own ID, so the ID is counted only
		// for a top-level message. This test must agree with the ones in Save and Load, or the
		// length is off by the size of one int.
		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V130_GetGameGoodsListByItemType.nMsgID);
		}

		messageLength += Serializer.GetUIntLength(this.itemType);
		// Strings are sized with the same utf-8 encoding that Save uses, so the byte count stays
		// right for non-ASCII text. The encoding name must agree in all three methods.
		messageLength += Serializer.GetStringLength(this.discountEventId, "utf-8");
		messageLength += Serializer.GetStringLength(this.bonusEventId, "utf-8");
		// A list costs a fixed four-byte count plus the length of each element. For example, three
		// goods of 20 bytes each add 4 + 3 × 20 = 64 bytes, and an empty list still adds 4.
		messageLength += (sizeof(Int32)); foreach(IMessage item in this.goods) { messageLength += Serializer.GetMessageLength(item); }

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		// The ID is left out for a sub-message because the enclosing message already identifies
		// the stream. Writing it here would shift every following field for the reader.
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V130_GetGameGoodsListByItemType.nMsgID));
		}

		Serializer.SaveUInt(stream, this.itemType);
		Serializer.SaveString(stream, this.discountEventId, "utf-8");
		Serializer.SaveString(stream, this.bonusEventId, "utf-8");

		// The count is written first, in network byte order, because Load reads it with
		// NetworkToHostOrder before any element. The elements follow in list order.
		stream.Write(IPAddress.HostToNetworkOrder(this.goods.Count)); foreach(IMessage item in this.goods) { Serializer.SaveMessage(stream, item); }
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// A mismatch means the bytes belong to another message type. When this throws, the
			// four ID bytes have already been read and no field has been set yet.
			if(iMessageType != RES_V130_GetGameGoodsListByItemType.nMsgID)
			{
				throw new XDRException("RES_V130_GetGameGoodsListByItemType.Load() - Invalid message identifier");
			}
		}

		this.itemType = Serializer.LoadUInt(stream);
		this.discountEventId = Serializer.LoadString(stream, "utf-8");
		this.bonusEventId = Serializer.LoadString(stream, "utf-8");

		// The list is cleared first so that loading into a reused instance replaces its contents
		// instead of appending to them.
		this.goods.Clear();
		// The count is the raw signed int from the stream. Zero or a negative value reads no
		// elements and leaves the list empty.
		int goodsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < goodsCount; ++i)
		{
			// Each entry gets a new element because the list holds it by reference. Reusing one
			// object would make every slot the same item.
			GAMEGOODS_V120 data = new GAMEGOODS_V120();
			Serializer.LoadMessage(stream, data);
			this.goods.Add(data);
		}
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		// The code that nests this message sets this flag. It changes which bytes GetLength, Save
		// and Load cover, so the writing side and the reading side must set it the same way before
		// either runs.
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Request to buy heart goods. The fields go on the wire as userNo, the two event-ID strings, then
/// nHeartGoodsId, in that order in all three methods.
/// </summary>
public sealed class REQ_V130_BuyHeartGoods : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 12428730;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the userNo field for the sub-packet.
	public long userNo;
	// Summary:
	//     Defines the timebaseHeartEventId field for the sub-packet.
	public string timebaseHeartEventId;
	// Summary:
	//     Defines the heartSaleEventId field for the sub-packet.
	public string heartSaleEventId;
	// Summary:
	//     Defines the nHeartGoodsId field for the sub-packet.
	public int nHeartGoodsId;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V130_BuyHeartGoods()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V130_BuyHeartGoods";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V130_BuyHeartGoods.nMsgID);
		}

		// userNo is a long and is sized and saved as one, so it is wider than the int field around
		// it. Changing its type here without changing Save and Load breaks the layout.
		messageLength += Serializer.GetLongLength(this.userNo);
		messageLength += Serializer.GetStringLength(this.timebaseHeartEventId, "utf-8");
		messageLength += Serializer.GetStringLength(this.heartSaleEventId, "utf-8");
		messageLength += Serializer.GetIntLength(this.nHeartGoodsId);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V130_BuyHeartGoods.nMsgID));
		}

		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveString(stream, this.timebaseHeartEventId, "utf-8");
		Serializer.SaveString(stream, this.heartSaleEventId, "utf-8");
		Serializer.SaveInt(stream, this.nHeartGoodsId);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != REQ_V130_BuyHeartGoods.nMsgID)
			{
				throw new XDRException("REQ_V130_BuyHeartGoods.Load() - Invalid message identifier");
			}
		}

		// Fields are read in the order Save wrote them. Swapping the two string reads would still
		// succeed, but it would silently put each event ID in the other field.
		this.userNo = Serializer.LoadLong(stream);
		this.timebaseHeartEventId = Serializer.LoadString(stream, "utf-8");
		this.heartSaleEventId = Serializer.LoadString(stream, "utf-8");
		this.nHeartGoodsId = Serializer.LoadInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response to a heart purchase: a result code followed by four more ints, all of fixed width.
/// </summary>
public sealed class RES_V130_BuyHeartGoods : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 250479050;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the resultCode field for the sub-packet.
	public int resultCode;
	// Summary:
	//     Defines the purchasedHeartGoodsId field for the sub-packet.
	public int purchasedHeartGoodsId;
	// Summary:
	//     Defines the heartExpireTime field for the sub-packet.
	public int heartExpireTime;
	// Summary:
	//     Defines the heartCount field for the sub-packet.
	public int heartCount;
	// Summary:
	//     Defines the currentRuby field for the sub-packet.
	public int currentRuby;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V130_BuyHeartGoods()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V130_BuyHeartGoods";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V130_BuyHeartGoods.nMsgID);
		}

		// Every field here is an int, so the length does not depend on the values: the ID when
		// top-level, plus five ints.
		messageLength += Serializer.GetIntLength(this.resultCode);
		messageLength += Serializer.GetIntLength(this.purchasedHeartGoodsId);
		messageLength += Serializer.GetIntLength(this.heartExpireTime);
		messageLength += Serializer.GetIntLength(this.heartCount);
		messageLength += Serializer.GetIntLength(this.currentRuby);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V130_BuyHeartGoods.nMsgID));
		}

		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveInt(stream, this.purchasedHeartGoodsId);
		Serializer.SaveInt(stream, this.heartExpireTime);
		Serializer.SaveInt(stream, this.heartCount);
		Serializer.SaveInt(stream, this.currentRuby);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V130_BuyHeartGoods.nMsgID)
			{
				throw new XDRException("RES_V130_BuyHeartGoods.Load() - Invalid message identifier");
			}
		}

		this.resultCode = Serializer.LoadInt(stream);
		// These five ints look alike on the wire. Reordering any read would not fail; it would
		// silently swap values between fields.
		this.purchasedHeartGoodsId = Serializer.LoadInt(stream);
		this.heartExpireTime = Serializer.LoadInt(stream);
		this.heartCount = Serializer.LoadInt(stream);
		this.currentRuby = Serializer.LoadInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Request confirming a store purchase. It carries the user number and the purchased product ID as
/// a utf-8 string.
/// </summary>
public sealed class REQ_V140_PurchaseResult : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 230627690;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the userNo field for the sub-packet.
	public long userNo;
	// Summary:
	//     Defines the purchasedProductId field for the sub-packet.
	public string purchasedProductId;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V140_PurchaseResult()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V140_PurchaseResult";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V140_PurchaseResult.nMsgID);
		}

		messageLength += Serializer.GetLongLength(this.userNo);
		messageLength += Serializer.GetStringLength(this.purchasedProductId, "utf-8");

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V140_PurchaseResult.nMsgID));
		}

		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveString(stream, this.purchasedProductId, "utf-8");
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != REQ_V140_PurchaseResult.nMsgID)
			{
				throw new XDRException("REQ_V140_PurchaseResult.Load() - Invalid message identifier");
			}
		}

		this.userNo = Serializer.LoadLong(stream);
		this.purchasedProductId = Serializer.LoadString(stream, "utf-8");
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response to a purchase confirmation. nErrCode is signed while purchasedCount and currentRuby are
/// unsigned. Each field is sized, saved and loaded with its matching Int or UInt call, and each
/// pair must stay the same on both ends.
/// </summary>
public sealed class RES_V140_PurchaseResult : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 37801034;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the nErrCode field for the sub-packet.
	public int nErrCode;
	// Summary:
	//     Defines the purchasedCount field for the sub-packet.
	public uint purchasedCount;
	// Summary:
	//     Defines the currentRuby field for the sub-packet.
	public uint currentRuby;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V140_PurchaseResult()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V140_PurchaseResult";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V140_PurchaseResult.nMsgID);
		}

		messageLength += Serializer.GetIntLength(this.nErrCode);
		messageLength += Serializer.GetUIntLength(this.purchasedCount);
		messageLength += Serializer.GetUIntLength(this.currentRuby);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V140_PurchaseResult.nMsgID));
		}

		Serializer.SaveInt(stream, this.nErrCode);
		Serializer.SaveUInt(stream, this.purchasedCount);
		Serializer.SaveUInt(stream, this.currentRuby);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V140_PurchaseResult.nMsgID)
			{
				throw new XDRException("RES_V140_PurchaseResult.Load() - Invalid message identifier");
			}
		}

		this.nErrCode = Serializer.LoadInt(stream);
		this.purchasedCount = Serializer.LoadUInt(stream);
		this.currentRuby = Serializer.LoadUInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Request with no payload; the message ID alone is the whole request.
/// </summary>
public sealed class REQ_V210_BossSuggestion : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 101717450;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V210_BossSuggestion()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V210_BossSuggestion";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V210_BossSuggestion.nMsgID);
		}

		// With no fields, a top-level instance holds only the ID, and a sub-message instance has a
		// length of zero.
		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		// Nothing follows the ID, so Save writes nothing at all when this is a sub-message.
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V210_BossSuggestion.nMsgID));
		}

	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// Only the ID is checked; no fields follow it.
			if(iMessageType != REQ_V210_BossSuggestion.nMsgID)
			{
				throw new XDRException("REQ_V210_BossSuggestion.Load() - Invalid message identifier");
			}
		}


	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response to the boss offer request: a result code followed by one nested RUBYGOODS.
/// </summary>
public sealed class RES_V210_BossSuggestion : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 150470346;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the resultCode field for the sub-packet.
	public int resultCode;
	// Summary:
	//     Defines the rubyGoods field for the sub-packet.
	public RUBYGOODS rubyGoods;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V210_BossSuggestion()
	{
		this.bSubMessageFlag = false;
		// Load reads into this existing object rather than creating one, so it must be allocated
		// here.
		this.rubyGoods = new RUBYGOODS();
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V210_BossSuggestion";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V210_BossSuggestion.nMsgID);
		}

		messageLength += Serializer.GetIntLength(this.resultCode);
		// The nested message's length comes from Serializer.GetMessageLength and must match what
		// SaveMessage writes for it.
		messageLength += Serializer.GetMessageLength(this.rubyGoods);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V210_BossSuggestion.nMsgID));
		}

		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveMessage(stream, this.rubyGoods);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V210_BossSuggestion.nMsgID)
			{
				throw new XDRException("RES_V210_BossSuggestion.Load() - Invalid message identifier");
			}
		}

		this.resultCode = Serializer.LoadInt(stream);
		// The nested goods are read into the instance made by the constructor, and its previous
		// contents are overwritten in place.
		Serializer.LoadMessage(stream, this.rubyGoods);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Request with no payload, like REQ_V210_BossSuggestion; only its ID differs.
/// </summary>
public sealed class REQ_V210_LuckyChainMail : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 105821850;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;


	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V210_LuckyChainMail()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V210_LuckyChainMail";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V210_LuckyChainMail.nMsgID);
		}

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V210_LuckyChainMail.nMsgID));
		}

	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != REQ_V210_LuckyChainMail.nMsgID)
			{
				throw new XDRException("REQ_V210_LuckyChainMail.Load() - Invalid message identifier");
			}
		}

	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response to the chain-mail request. It has the same layout as RES_V210_BossSuggestion and is
/// told apart only by its ID.
/// </summary>
public sealed class RES_V210_LuckyChainMail : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 203732730;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the resultCode field for the sub-packet.
	public int resultCode;
	// Summary:
	//     Defines the rubyGoods field for the sub-packet.
	public RUBYGOODS rubyGoods;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V210_LuckyChainMail()
	{
		this.bSubMessageFlag = false;
		// This object must exist before Load runs, because Load fills it in place.
		this.rubyGoods = new RUBYGOODS();
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V210_LuckyChainMail";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V210_LuckyChainMail.nMsgID);
		}

		messageLength += Serializer.GetIntLength(this.resultCode);
		messageLength += Serializer.GetMessageLength(this.rubyGoods);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V210_LuckyChainMail.nMsgID));
		}

		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveMessage(stream, this.rubyGoods);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V210_LuckyChainMail.nMsgID)
			{
				throw new XDRException("RES_V210_LuckyChainMail.Load() - Invalid message identifier");
			}
		}

		this.resultCode = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, this.rubyGoods);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Request for the ruby goods list; it carries no fields.
/// </summary>
public sealed class REQ_V210_RubyGoodsList : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 167636426;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;


	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V210_RubyGoodsList()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V210_RubyGoodsList";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V210_RubyGoodsList.nMsgID);
		}

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V210_RubyGoodsList.nMsgID));
		}

	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != REQ_V210_RubyGoodsList.nMsgID)
			{
				throw new XDRException("REQ_V210_RubyGoodsList.Load() - Invalid message identifier");
			}
		}

	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response listing ruby goods, plus a single one-time offer and a flag for it.
/// </summary>
public sealed class RES_V210_RubyGoodsList : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 164811178;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the rubyGoods field for the sub-packet.
	public List<RUBYGOODS> rubyGoods;
	// Summary:
	//     Defines the hasOneTimeChanceGoods field for the sub-packet.
	public bool hasOneTimeChanceGoods;
	// Summary:
	//     Defines the oneTimeChanceGoods field for the sub-packet.
	public RUBYGOODS oneTimeChanceGoods;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V210_RubyGoodsList()
	{
		this.bSubMessageFlag = false;
		this.rubyGoods = new List<RUBYGOODS>();
		// This object must always exist, because oneTimeChanceGoods is sized, written and read
		// whether or not hasOneTimeChanceGoods is set.
		this.oneTimeChanceGoods = new RUBYGOODS();
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V210_RubyGoodsList";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V210_RubyGoodsList.nMsgID);
		}

		// The list uses the same layout as in RES_V130_GetGameGoodsListByItemType: a four-byte
		// count followed by each RUBYGOODS.
		messageLength += (sizeof(Int32)); foreach(IMessage item in this.rubyGoods) { messageLength += Serializer.GetMessageLength(item); }
		messageLength += Serializer.GetBooleanLength(this.hasOneTimeChanceGoods);
		// The one-time goods are counted even when hasOneTimeChanceGoods is false. The flag tells
		// the reader whether to use the goods, not whether their bytes are present.
		messageLength += Serializer.GetMessageLength(this.oneTimeChanceGoods);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V210_RubyGoodsList.nMsgID));
		}

		// The list comes before the flag and the single goods, and the reader expects this order.
		stream.Write(IPAddress.HostToNetworkOrder(this.rubyGoods.Count)); foreach(IMessage item in this.rubyGoods) { Serializer.SaveMessage(stream, item); }
		Serializer.SaveBoolean(stream, this.hasOneTimeChanceGoods);
		// The one-time goods are written whatever the flag holds, so the byte layout never depends
		// on it.
		Serializer.SaveMessage(stream, this.oneTimeChanceGoods);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V210_RubyGoodsList.nMsgID)
			{
				throw new XDRException("RES_V210_RubyGoodsList.Load() - Invalid message identifier");
			}
		}

		// The list is cleared so that a reused instance does not keep items from an earlier load.
		this.rubyGoods.Clear();
		int rubyGoodsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < rubyGoodsCount; ++i)
		{
			RUBYGOODS data = new RUBYGOODS();
			Serializer.LoadMessage(stream, data);
			this.rubyGoods.Add(data);
		}
		this.hasOneTimeChanceGoods = Serializer.LoadBoolean(stream);
		// The one-time goods are read whatever the flag just read says, to match Save. Skipping
		// this read when the flag is false would leave the stream short of the bytes Save wrote.
		Serializer.LoadMessage(stream, this.oneTimeChanceGoods);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Message with no payload; its ID alone signals the event.
/// </summary>
public sealed class RES_LuckyChainMailReceived : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 237192010;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;


	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_LuckyChainMailReceived()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_LuckyChainMailReceived";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_LuckyChainMailReceived.nMsgID);
		}

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_LuckyChainMailReceived.nMsgID));
		}

	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_LuckyChainMailReceived.nMsgID)
			{
				throw new XDRException("RES_LuckyChainMailReceived.Load() - Invalid message identifier");
			}
		}

	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Request to buy goods by a goods ID.
/// </summary>
public sealed class REQ_V250_BuyGoods : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 226822010;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the goodsId field for the sub-packet.
	public uint goodsId;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V250_BuyGoods()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V250_BuyGoods";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V250_BuyGoods.nMsgID);
		}

		messageLength += Serializer.GetUIntLength(this.goodsId);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V250_BuyGoods.nMsgID));
		}

		// goodsId is unsigned and goes through SaveUInt, so Save and Load must both keep the UInt
		// form.
		Serializer.SaveUInt(stream, this.goodsId);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != REQ_V250_BuyGoods.nMsgID)
			{
				throw new XDRException("REQ_V250_BuyGoods.Load() - Invalid message identifier");
			}
		}

		this.goodsId = Serializer.LoadUInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response carrying only a result code.
/// </summary>
public sealed class RES_V250_BuyGoods : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 48528618;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the resultCode field for the sub-packet.
	public int resultCode;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V250_BuyGoods()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V250_BuyGoods";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V250_BuyGoods.nMsgID);
		}

		messageLength += Serializer.GetIntLength(this.resultCode);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V250_BuyGoods.nMsgID));
		}

		Serializer.SaveInt(stream, this.resultCode);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V250_BuyGoods.nMsgID)
			{
				throw new XDRException("RES_V250_BuyGoods.Load() - Invalid message identifier");
			}
		}

		this.resultCode = Serializer.LoadInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Seasonal package purchase request. It has the same layout as REQ_V250_BuyGoods and is told apart
/// only by its ID.
/// </summary>
public sealed class REQ_V250_BuyChristmasPackage : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 92038298;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the goodsId field for the sub-packet.
	public uint goodsId;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public REQ_V250_BuyChristmasPackage()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "REQ_V250_BuyChristmasPackage";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(REQ_V250_BuyChristmasPackage.nMsgID);
		}

		messageLength += Serializer.GetUIntLength(this.goodsId);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(REQ_V250_BuyChristmasPackage.nMsgID));
		}

		Serializer.SaveUInt(stream, this.goodsId);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != REQ_V250_BuyChristmasPackage.nMsgID)
			{
				throw new XDRException("REQ_V250_BuyChristmasPackage.Load() - Invalid message identifier");
			}
		}

		this.goodsId = Serializer.LoadUInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response to the seasonal package request, laid out like RES_V250_BuyGoods.
/// </summary>
public sealed class RES_V250_BuyChristmasPackage : IMessage
{
	// Summary:
	//     Defines the message identifier for the packet.
	public const int nMsgID = 155808826;

	// Summary:
	//     Defines the sub-message flag. Indicates whether or not this message is a sub-message
	//     of another message.
	private bool bSubMessageFlag;

	// Summary:
	//     Defines the resultCode field for the sub-packet.
	public int resultCode;

	// Summary:
	//     Constructor for the packet class. Creates the sub-message objects.
	public RES_V250_BuyChristmasPackage()
	{
		this.bSubMessageFlag = false;
	}

	// Summary:
	//     Gets the message identifier for the message.
	//
	// Returns:
	//     The message identifier for the message.
	public override int GetID()
	{
		return nMsgID;
	}

	// Summary:
	//     Gets the name of the message.
	//
	// Returns:
	//     The name of the message=.
	public override string GetName()
	{
		return "RES_V250_BuyChristmasPackage";
	}

	// Summary:
	//     Gets the total length of the message.
	//
	// Returns:
	//     The total length of the message.
	public override int GetLength()
	{
		int messageLength = 0;

		if(this.bSubMessageFlag == false)
		{
			messageLength += Serializer.GetIntLength(RES_V250_BuyChristmasPackage.nMsgID);
		}

		messageLength += Serializer.GetIntLength(this.resultCode);

		return messageLength;
	}

	// Summary:
	//     Serializes and writes the message.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Save(BinaryWriter stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Write the message identifier.
			stream.Write(IPAddress.HostToNetworkOrder(RES_V250_BuyChristmasPackage.nMsgID));
		}

		Serializer.SaveInt(stream, this.resultCode);
	}

	// Summary:
	//     Deserializes the data stream and populates the packet fields.
	//
	// Parameters:
	//   stream:
	//     The binary representation of the message.
	public override void Load(BinaryReader stream)
	{
		if(this.bSubMessageFlag == false)
		{
			// Read in the message ID.
			int iMessageType = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(iMessageType != RES_V250_BuyChristmasPackage.nMsgID)
			{
				throw new XDRException("RES_V250_BuyChristmasPackage.Load() - Invalid message identifier");
			}
		}

		this.resultCode = Serializer.LoadInt(stream);
	}

	// Summary:
	//     Sets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Parameters:
	//   bSubMessageFlag:
	//     True if this message is a sub-message, false otherwise.
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	// Summary:
	//     Gets whether or not this message is a sub-message and is contained within another
	//     message.
	//
	// Returns:
	//     True if this message is a sub-message, false otherwise.
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
