/*
 * Defines message classes that turn their public fields into a byte stream and back, each through
 * a paired Save and Load that handle fields in one fixed order. Unless the sub-message flag is
 * set, each message starts with its own 32-bit identifier, written in network byte order and
 * checked again on Load. GetLength adds up the same parts that Save writes, so it can size a
 * buffer before writing. Collections go on the wire as a 4-byte count followed by their elements,
 * and nested objects are written and read through Serializer.SaveMessage and LoadMessage.
 */
using System;
using System.IO;
using System.Net;

using XDR;
using XDR.Translator;
using System.Collections.Generic;

/// <summary>
/// RES_V180_BuyGiftBox
/// </summary>
public sealed class RES_V180_BuyGiftBox : IMessage 
{
	/// <summary>
	/// Identifier written as the first 4 bytes of a standalone message. Load compares it with the
	/// value it reads, so changing it breaks decoding of streams written with the old value.
	/// </summary>
	public const int nMsgID = 33061914;
	/// <summary>
	/// Set to false by the constructor. When it is true, GetLength, Save and Load all skip the
	/// 4-byte identifier header, and nothing else changes.
	/// </summary>
	bool	bSubMessageFlag;
	public System.Int32	resultCode;
	public System.String	friendMid;
	public System.Int32	currentRuby;

	public RES_V180_BuyGiftBox()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "RES_V180_BuyGiftBox";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		// The identifier is counted only when Save will actually write it, so GetLength stays
		// equal to the number of bytes Save produces in both flag states.
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetIntLength(resultCode);
		// Uses the same "utf-8" encoding as Save and Load. With any other encoding the computed
		// length could differ from the bytes written.
		nLength += Serializer.GetStringLength(friendMid, "utf-8");
		nLength += Serializer.GetIntLength(currentRuby);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			// BinaryWriter writes little-endian, so HostToNetworkOrder first swaps the value on a
			// little-endian host. The result is that the identifier's most significant byte comes
			// first on the wire.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		// Fields are written in the order resultCode, friendMid, currentRuby. Load reads them in
		// exactly this order, and any reordering on one side only makes every later field decode
		// wrongly.
		Serializer.SaveInt(stream, resultCode);
		Serializer.SaveString(stream, friendMid, "utf-8");
		Serializer.SaveInt(stream, currentRuby);
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			// The raw Int32 is converted back from network order before the comparison. This
			// mirrors the swap done in Save.
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				// The exception is thrown before any field is assigned, so a rejected message
				// leaves the object's previous field values in place.
				throw new XDRException("RES_V180_BuyGiftBox.Load() - Invalid message identifier");
			}
		}
		// Fields are assigned one by one as they are read. If the stream ends or fails partway
		// through, the fields read so far are already overwritten.
		resultCode	= Serializer.LoadInt(stream);
		friendMid	= Serializer.LoadString(stream, "utf-8");
		currentRuby	= Serializer.LoadInt(stream);
	}
	/// <summary>
	/// Reader and writer must use the same flag value. A reader expecting the header on a
	/// headerless stream would treat the first 4 bytes of resultCode as the identifier and throw.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
/// <summary>
/// REQ_RubyPromotionPopup
/// </summary>
public sealed class REQ_RubyPromotionPopup : IMessage 
{
	public const int nMsgID = 178384314;
	bool	bSubMessageFlag;
	public System.Int64	userNo;
	/// <summary>
	/// Held and sent as a 32-bit unsigned value here, while the response class keeps a field of the
	/// same name as a single byte.
	/// </summary>
	public System.UInt32	promotionPopupType;
	public System.Int64	messageSequence;

	public REQ_RubyPromotionPopup()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "REQ_RubyPromotionPopup";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetLongLength(userNo);
		// The three fields are counted in the order Save writes them: long, uint, long.
		nLength += Serializer.GetUIntLength(promotionPopupType);
		nLength += Serializer.GetLongLength(messageSequence);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, userNo);
		Serializer.SaveUInt(stream, promotionPopupType);
		Serializer.SaveLong(stream, messageSequence);
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("REQ_RubyPromotionPopup.Load() - Invalid message identifier");
			}
		}
		userNo	= Serializer.LoadLong(stream);
		promotionPopupType	= Serializer.LoadUInt(stream);
		messageSequence	= Serializer.LoadLong(stream);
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
/// <summary>
/// RES_RubyPromotionPopup
/// </summary>
public sealed class RES_RubyPromotionPopup : IMessage 
{
	public const int nMsgID = 225965098;
	bool	bSubMessageFlag;
	public System.Byte	promotionPopupType;
	public System.Int64	expireDate;
	/// <summary>
	/// Created at construction, so Save and GetLength can enumerate it without a null check unless
	/// a caller assigns null to it.
	/// </summary>
	public List<RUBYGOODS>	rubyGoods = new List<RUBYGOODS>();

	public RES_RubyPromotionPopup()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "RES_RubyPromotionPopup";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetByteLength(promotionPopupType);
		nLength += Serializer.GetLongLength(expireDate);
		// nListLength
		nLength += 4;
		foreach (IMessage msg in rubyGoods) 
		{
			// Each element's length is computed through Serializer.GetMessageLength, which
			// receives the element as an IMessage, the same way Save writes it.
			nLength += Serializer.GetMessageLength(msg);
		}

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveByte(stream, promotionPopupType);
		Serializer.SaveLong(stream, expireDate);
		// The count is written through HostToNetworkOrder, so a list of 3 appears on the wire as
		// bytes 00 00 00 03 before the first element.
		stream.Write(IPAddress.HostToNetworkOrder(rubyGoods.Count));
		foreach (IMessage msg in rubyGoods) 
		{
			Serializer.SaveMessage(stream, msg);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("RES_RubyPromotionPopup.Load() - Invalid message identifier");
			}
		}
		promotionPopupType	= Serializer.LoadByte(stream);
		expireDate	= Serializer.LoadLong(stream);
		// The list is cleared first so that loading into a reused instance replaces its old
		// elements instead of appending to them.
		rubyGoods.Clear();
		// A count of zero or a negative count leaves the list empty, because the loop body never
		// runs.
		int rubyGoodsListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < rubyGoodsListLength; i++)
		{
			RUBYGOODS rubyGoodsItem = new RUBYGOODS();
			// Each element is a new RUBYGOODS filled in by Serializer.LoadMessage, so no loaded
			// element shares an instance with earlier contents.
			Serializer.LoadMessage(stream, rubyGoodsItem);
			rubyGoods.Add(rubyGoodsItem);
		}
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
/// <summary>
/// RES_LoginStampStatus
/// </summary>
public sealed class RES_LoginStampStatus : IMessage 
{
	public const int nMsgID = 106504154;
	bool	bSubMessageFlag;
	public System.Int64	beginDate;
	public System.Int64	endDate;
	public List<StampReward>	stampRewords = new List<StampReward>();
	/// <summary>
	/// A single nested message with no count prefix. It always takes part in the encoding, and it
	/// is written after the whole list.
	/// </summary>
	public StampReward			bonusReward = new StampReward();

	public RES_LoginStampStatus()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "RES_LoginStampStatus";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetLongLength(beginDate);
		nLength += Serializer.GetLongLength(endDate);
		// nListLength
		nLength += 4;
		foreach (IMessage msg in stampRewords) 
		{
			nLength += Serializer.GetMessageLength(msg);
		}
		// Counted after the list elements, matching its position in Save.
		nLength += Serializer.GetMessageLength(bonusReward);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, beginDate);
		Serializer.SaveLong(stream, endDate);
		stream.Write(IPAddress.HostToNetworkOrder(stampRewords.Count));
		foreach (IMessage msg in stampRewords) 
		{
			Serializer.SaveMessage(stream, msg);
		}
		// Written last. A reader therefore has to consume the full list before it reaches this
		// object.
		Serializer.SaveMessage(stream, bonusReward);
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("RES_LoginStampStatus.Load() - Invalid message identifier");
			}
		}
		beginDate	= Serializer.LoadLong(stream);
		endDate	= Serializer.LoadLong(stream);
		// Cleared before loading, for the same reason as the other collections: reusing an
		// instance must not keep old rewards.
		stampRewords.Clear();
		int stampRewordsListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < stampRewordsListLength; i++)
		{
			StampReward stampRewordsItem = new StampReward();
			Serializer.LoadMessage(stream, stampRewordsItem);
			stampRewords.Add(stampRewordsItem);
		}
		// Loaded into the existing bonusReward object instead of a new one. Any other reference to
		// that object sees the newly read values.
		Serializer.LoadMessage(stream, bonusReward);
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
/// <summary>
/// RES_V130_EventStatus
/// </summary>
public sealed class RES_V130_EventStatus : IMessage 
{
	public const int nMsgID = 144641546;
	bool	bSubMessageFlag;
	public System.Boolean	isEnableCashBackEvent;
	public System.Boolean	isEnableItemDiscountEvent;
	public System.Boolean	isEnableItemBonusEvent;
	public System.Boolean	isEnableOvenChanceEvent;
	public System.Boolean	isEnableOvenDiscountEvent;
	public System.Boolean isEnableHeartDiscountEvent;
	public System.Boolean isEnableHeartTimeGoodsEvent;
	public List<System.Int32>	onSaleEventItemIds = new List<System.Int32>();
	public List<System.Int32>	onBonusEventItemIds = new List<System.Int32>();

	public RES_V130_EventStatus()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "RES_V130_EventStatus";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		// The seven flags are counted, written and read in one fixed order. Adding or moving a
		// flag has to be done in GetLength, Save and Load together.
		nLength += Serializer.GetBooleanLength(isEnableCashBackEvent);
		nLength += Serializer.GetBooleanLength(isEnableItemDiscountEvent);
		nLength += Serializer.GetBooleanLength(isEnableItemBonusEvent);
		nLength += Serializer.GetBooleanLength(isEnableOvenChanceEvent);
		nLength += Serializer.GetBooleanLength(isEnableOvenDiscountEvent);
		nLength += Serializer.GetBooleanLength(isEnableHeartDiscountEvent);
		nLength += Serializer.GetBooleanLength(isEnableHeartTimeGoodsEvent);
		// nListLength
		nLength += 4;
		foreach (System.Int32 item in onSaleEventItemIds) 
		{
			// Each item is counted as a separate Int32 through Serializer.GetIntLength, matching
			// the SaveInt call for each item in Save.
			nLength += Serializer.GetIntLength(item);
		}
		// nListLength
		nLength += 4;
		foreach (System.Int32 item in onBonusEventItemIds) 
		{
			nLength += Serializer.GetIntLength(item);
		}

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveBoolean(stream, isEnableCashBackEvent);
		Serializer.SaveBoolean(stream, isEnableItemDiscountEvent);
		Serializer.SaveBoolean(stream, isEnableItemBonusEvent);
		Serializer.SaveBoolean(stream, isEnableOvenChanceEvent);
		Serializer.SaveBoolean(stream, isEnableOvenDiscountEvent);
		Serializer.SaveBoolean(stream, isEnableHeartDiscountEvent);
		Serializer.SaveBoolean(stream, isEnableHeartTimeGoodsEvent);
		// Both counts are converted to network order. For example, 2 sale ids followed by 0 bonus
		// ids gives count 2, two ints, then count 0.
		stream.Write(IPAddress.HostToNetworkOrder(onSaleEventItemIds.Count));
		foreach (System.Int32 item in onSaleEventItemIds) 
		{
			Serializer.SaveInt(stream, item);
		}
		stream.Write(IPAddress.HostToNetworkOrder(onBonusEventItemIds.Count));
		foreach (System.Int32 item in onBonusEventItemIds) 
		{
			Serializer.SaveInt(stream, item);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("RES_V130_EventStatus.Load() - Invalid message identifier");
			}
		}
		isEnableCashBackEvent	= Serializer.LoadBoolean(stream);
		isEnableItemDiscountEvent	= Serializer.LoadBoolean(stream);
		isEnableItemBonusEvent	= Serializer.LoadBoolean(stream);
		isEnableOvenChanceEvent	= Serializer.LoadBoolean(stream);
		isEnableOvenDiscountEvent	= Serializer.LoadBoolean(stream);
		isEnableHeartDiscountEvent	= Serializer.LoadBoolean(stream);
		isEnableHeartTimeGoodsEvent	= Serializer.LoadBoolean(stream);
		onSaleEventItemIds.Clear();
		// The count is read only after all seven booleans. A mismatch in the number of flags
		// shifts this read and corrupts both lists.
		int onSaleEventItemIdsListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < onSaleEventItemIdsListLength; i++)
		{
			System.Int32 onSaleEventItemIdsItem = Serializer.LoadInt(stream);
			onSaleEventItemIds.Add(onSaleEventItemIdsItem);
		}
		onBonusEventItemIds.Clear();
		int onBonusEventItemIdsListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < onBonusEventItemIdsListLength; i++)
		{
			System.Int32 onBonusEventItemIdsItem = Serializer.LoadInt(stream);
			onBonusEventItemIds.Add(onBonusEventItemIdsItem);
		}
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
/// <summary>
/// REQ_V140_EventPlayLevelMain
/// </summary>
public sealed class REQ_V140_EventPlayLevelMain : IMessage 
{
	public const int nMsgID = 134603962;
	bool	bSubMessageFlag;
	public System.Int64	nUserNo;
	/// <summary>
	/// A 16-bit unsigned level, so it holds values from 0 to 65535. It is counted, written and read
	/// through the UShort helpers.
	/// </summary>
	public System.UInt16	nPlayLevel;

	public REQ_V140_EventPlayLevelMain()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "REQ_V140_EventPlayLevelMain";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetLongLength(nUserNo);
		nLength += Serializer.GetUShortLength(nPlayLevel);

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveUShort(stream, nPlayLevel);
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("REQ_V140_EventPlayLevelMain.Load() - Invalid message identifier");
			}
		}
		// The read order, user number then level, matches Save.
		nUserNo	= Serializer.LoadLong(stream);
		nPlayLevel	= Serializer.LoadUShort(stream);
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
/// <summary>
/// RES_V140_EventPlayLevelMain
/// </summary>
public sealed class RES_V140_EventPlayLevelMain : IMessage 
{
	public const int nMsgID = 65207210;
	bool	bSubMessageFlag;
	public System.Int32	nErrCode;
	public System.UInt16	nPlayLevel;
	public System.UInt16	nHeart;
	public System.UInt16	nRemainSec;
	/// <summary>
	/// A dictionary keyed by a 16-bit value. On the wire it is a 4-byte entry count followed by
	/// key/value pairs.
	/// </summary>
	public Dictionary<System.UInt16, USER_ITEM>	lstUserItem= new Dictionary<System.UInt16, USER_ITEM>();
	public List<GAMEGOODS>	lstInGameGoods = new List<GAMEGOODS>();

	public RES_V140_EventPlayLevelMain()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "RES_V140_EventPlayLevelMain";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetIntLength(nErrCode);
		nLength += Serializer.GetUShortLength(nPlayLevel);
		nLength += Serializer.GetUShortLength(nHeart);
		nLength += Serializer.GetUShortLength(nRemainSec);
		// nDicLength
		nLength += 4;
		// Each entry adds its key length and its nested USER_ITEM length, in the same
		// key-then-value order that Save uses.
		foreach (KeyValuePair<UInt16, USER_ITEM> item in lstUserItem) 
		{
			nLength += Serializer.GetUShortLength(item.Key);
			nLength += Serializer.GetMessageLength(item.Value);
		}
		// nListLength
		nLength += 4;
		foreach (IMessage msg in lstInGameGoods) 
		{
			nLength += Serializer.GetMessageLength(msg);
		}

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveUShort(stream, nPlayLevel);
		Serializer.SaveUShort(stream, nHeart);
		Serializer.SaveUShort(stream, nRemainSec);
		// Entries are written in the dictionary's enumeration order. Load re-inserts them in the
		// order it reads them.
		stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach (KeyValuePair<UInt16, USER_ITEM> item in lstUserItem) 
		{
			Serializer.SaveUShort(stream, item.Key);
			Serializer.SaveMessage(stream, item.Value);
		}
		stream.Write(IPAddress.HostToNetworkOrder(lstInGameGoods.Count));
		foreach (IMessage msg in lstInGameGoods) 
		{
			Serializer.SaveMessage(stream, msg);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("RES_V140_EventPlayLevelMain.Load() - Invalid message identifier");
			}
		}
		nErrCode	= Serializer.LoadInt(stream);
		nPlayLevel	= Serializer.LoadUShort(stream);
		nHeart	= Serializer.LoadUShort(stream);
		nRemainSec	= Serializer.LoadUShort(stream);
		lstUserItem.Clear();
		// A zero or negative entry count leaves the dictionary empty.
		int lstUserItemDicLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < lstUserItemDicLength; i++)
		{
			System.UInt16 lstUserItemkey = Serializer.LoadUShort(stream);
			USER_ITEM lstUserItemvalue = new USER_ITEM();
			Serializer.LoadMessage(stream, lstUserItemvalue);
			// Dictionary.Add throws ArgumentException if the stream repeats a key. When that
			// happens, the entries loaded before the duplicate stay in the dictionary.
			lstUserItem.Add(lstUserItemkey, lstUserItemvalue);
		}
		lstInGameGoods.Clear();
		int lstInGameGoodsListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < lstInGameGoodsListLength; i++)
		{
			// Goods are loaded only after the entire dictionary has been consumed, since they
			// follow it on the wire.
			GAMEGOODS lstInGameGoodsItem = new GAMEGOODS();
			Serializer.LoadMessage(stream, lstInGameGoodsItem);
			lstInGameGoods.Add(lstInGameGoodsItem);
		}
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
/// <summary>
/// REQ_V140_EventPlayLevelStart
/// </summary>
public sealed class REQ_V140_EventPlayLevelStart : IMessage 
{
	public const int nMsgID = 81206570;
	bool	bSubMessageFlag;
	public System.Int64	nUserNo;
	public System.UInt16		nPlayLevel;
	public List<System.UInt16>	buyGameItemCodeList = new List<System.UInt16>();

	public REQ_V140_EventPlayLevelStart()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "REQ_V140_EventPlayLevelStart";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetLongLength(nUserNo);
		nLength += Serializer.GetUShortLength(nPlayLevel);
		// nListLength
		nLength += 4;
		foreach (System.UInt16 item in buyGameItemCodeList) 
		{
			nLength += Serializer.GetUShortLength(item);
		}

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveUShort(stream, nPlayLevel);
		// The count is written before the item codes. Each code is then written as a UShort,
		// matching the 4 + n UShort lengths counted in GetLength.
		stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach (System.UInt16 item in buyGameItemCodeList) 
		{
			Serializer.SaveUShort(stream, item);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("REQ_V140_EventPlayLevelStart.Load() - Invalid message identifier");
			}
		}
		nUserNo	= Serializer.LoadLong(stream);
		nPlayLevel	= Serializer.LoadUShort(stream);
		buyGameItemCodeList.Clear();
		// Cleared first, and filled one code at a time. Duplicate codes are kept, because this is
		// a list.
		int buyGameItemCodeListListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < buyGameItemCodeListListLength; i++)
		{
			System.UInt16 buyGameItemCodeListItem = Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(buyGameItemCodeListItem);
		}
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
/// <summary>
/// RES_V140_EventPlayLevelStart
/// </summary>
public sealed class RES_V140_EventPlayLevelStart : IMessage 
{
	public const int nMsgID = 3309274;
	bool	bSubMessageFlag;
	public System.Int32	nErrCode;
	public System.Int64	nTxId;
	public System.UInt16	nPlayLevel;
	public System.UInt32	nTurn;
	public System.UInt32	nRuby;
	/// <summary>
	/// The response carries its own copy of the item-code list. On the wire it precedes the
	/// user-item dictionary.
	/// </summary>
	public List<System.UInt16>	buyGameItemCodeList = new List<System.UInt16>();
	public Dictionary<System.UInt16, USER_ITEM>	lstUserItem = new Dictionary<System.UInt16, USER_ITEM>();

	public RES_V140_EventPlayLevelStart()
	{
		bSubMessageFlag = false;
	}
	public override Int32 GetID()
	{
		return nMsgID;
	}
	public override String GetName()
	{
		return "RES_V140_EventPlayLevelStart";
	}
	public override Int32 GetLength()
	{
		Int32 nLength = 0;
		if(bSubMessageFlag == false)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetIntLength(nErrCode);
		nLength += Serializer.GetLongLength(nTxId);
		nLength += Serializer.GetUShortLength(nPlayLevel);
		nLength += Serializer.GetUIntLength(nTurn);
		// Scalar fields are counted in Save's order: error code, transaction id, level, turn,
		// ruby.
		nLength += Serializer.GetUIntLength(nRuby);
		// nListLength
		nLength += 4;
		foreach (System.UInt16 item in buyGameItemCodeList) 
		{
			nLength += Serializer.GetUShortLength(item);
		}
		// nDicLength
		nLength += 4;
		foreach (KeyValuePair<UInt16, USER_ITEM> item in lstUserItem) 
		{
			nLength += Serializer.GetUShortLength(item.Key);
			nLength += Serializer.GetMessageLength(item.Value);
		}

		return nLength;
	}
	public override void Save(BinaryWriter stream)
	{
		if(bSubMessageFlag == false)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveLong(stream, nTxId);
		Serializer.SaveUShort(stream, nPlayLevel);
		Serializer.SaveUInt(stream, nTurn);
		Serializer.SaveUInt(stream, nRuby);
		stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach (System.UInt16 item in buyGameItemCodeList) 
		{
			Serializer.SaveUShort(stream, item);
		}
		// The dictionary count comes right after the last item code. A reader has to consume
		// exactly the declared number of codes before reading it.
		stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach (KeyValuePair<UInt16, USER_ITEM> item in lstUserItem) 
		{
			Serializer.SaveUShort(stream, item.Key);
			Serializer.SaveMessage(stream, item.Value);
		}
	}
	public override void Load(BinaryReader stream)
	{
		if(bSubMessageFlag == false)
		{
			Int32	ID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(ID != nMsgID)
			{
				throw new XDRException("RES_V140_EventPlayLevelStart.Load() - Invalid message identifier");
			}
		}
		nErrCode	= Serializer.LoadInt(stream);
		nTxId	= Serializer.LoadLong(stream);
		nPlayLevel	= Serializer.LoadUShort(stream);
		nTurn	= Serializer.LoadUInt(stream);
		nRuby	= Serializer.LoadUInt(stream);
		buyGameItemCodeList.Clear();
		int buyGameItemCodeListListLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < buyGameItemCodeListListLength; i++)
		{
			System.UInt16 buyGameItemCodeListItem = Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(buyGameItemCodeListItem);
		}
		lstUserItem.Clear();
		int lstUserItemDicLength = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < lstUserItemDicLength; i++)
		{
			System.UInt16 lstUserItemkey = Serializer.LoadUShort(stream);
			USER_ITEM lstUserItemvalue = new USER_ITEM();
			Serializer.LoadMessage(stream, lstUserItemvalue);
			// A duplicate key in the stream makes Add throw. Entries read before it remain in
			// lstUserItem, and the object is left partly loaded.
			lstUserItem.Add(lstUserItemkey, lstUserItemvalue);
		}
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
