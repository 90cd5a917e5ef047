/*
 * Defines fixed-layout binary records that implement XDR.IMessage. Each type writes its fields to
 * a BinaryWriter in declaration order, reads them back from a BinaryReader in that same order, and
 * reports through GetLength how many bytes Save produces. Unless its sub-message flag is set, each
 * record is framed by its own 32-bit identifier, written in network byte order and checked on
 * load. Container records either nest other records through Serializer.SaveMessage and
 * LoadMessage, or write a list as an element count followed by the elements. GetLength, Save and
 * Load of one type must stay in step, because changing the order or type of a field in only one of
 * them shifts every later field.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;


/// <summary>
/// Carries a result code, a byte-sized shareMsgType and a coin count, written and read in exactly
/// that order.
/// </summary>
public sealed class RES_ShareRankingReward : XDR.IMessage
{
	/// <summary>
	/// Written ahead of the fields when the record stands alone, and compared against the incoming
	/// value in Load. Each record type needs its own value, or this check cannot tell the types
	/// apart.
	/// </summary>
	public const int nMsgID = 111420938;
	/// <summary>
	/// False by default, so the record frames itself with nMsgID. When true, GetLength, Save and
	/// Load all skip the identifier. The writing and reading objects must agree on this flag, or
	/// the reader is out of step by the four bytes of the identifier.
	/// </summary>
	private bool bSubMessageFlag;

	public int nErrCode;
	public byte shareMsgType;
	public uint nFriendsCoin;


	public RES_ShareRankingReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_ShareRankingReward.nMsgID;
	}

	public override string GetName()
	{
		return "RES_ShareRankingReward";
	}

	/// <summary>
	/// Adds up the same items that Save writes, under the same flag test, so the total follows the
	/// bytes that Save emits.
	/// </summary>
	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			// The identifier is counted only when the record stands alone, matching the write in
			// Save.
			len += Serializer.GetIntLength(RES_ShareRankingReward.nMsgID);
		}

		len += Serializer.GetIntLength(nErrCode);
		len += Serializer.GetByteLength(shareMsgType);
		len += Serializer.GetUIntLength(nFriendsCoin);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder reorders the int's bytes on little-endian hosts before
			// BinaryWriter emits them. Load reverses this with NetworkToHostOrder.
			stream.Write(IPAddress.HostToNetworkOrder(RES_ShareRankingReward.nMsgID));
		}

		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveByte(stream, shareMsgType);
		Serializer.SaveUInt(stream, nFriendsCoin);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// ReadInt32 consumes four bytes even when the check then fails. The exception is
			// thrown before any field is assigned, so on a mismatch all fields keep their previous
			// values.
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != RES_ShareRankingReward.nMsgID)
			{
				throw new XDRException("RES_ShareRankingReward.Load() - Invalid message identifier");
			}
		}

		// Reads int, byte and uint, mirroring Save. Reading in another order gives wrong values
		// without any error, because only the identifier is checked.
		nErrCode = Serializer.LoadInt(stream);
		shareMsgType = Serializer.LoadByte(stream);
		nFriendsCoin = Serializer.LoadUInt(stream);
	}

	/// <summary>
	/// Call this before GetLength, Save or Load when the record is nested inside another, because
	/// the flag changes all three at once.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}


/// <summary>
/// Describes one item entry: a 64-bit code, a 16-bit type, an 8-bit sequence number and a 32-bit
/// remaining count.
/// </summary>
public sealed class USER_ITEM : XDR.IMessage
{
	public const int nMsgID = 37625914;
	private bool bSubMessageFlag;

	/// <summary>
	/// Declared as long here, while GAMEITEM declares a uint field with the same name. The two
	/// records therefore do not share a byte layout.
	/// </summary>
	public long nItemCode;
	public ushort nItemType;
	public byte nItemSeq;
	public uint nRemainCount;


	public USER_ITEM()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return USER_ITEM.nMsgID;
	}

	public override string GetName()
	{
		return "USER_ITEM";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(USER_ITEM.nMsgID);
		}

		// Each of the four fields adds its own Serializer length. When the flag skips the header,
		// the sum covers only these fields.
		len += Serializer.GetLongLength(nItemCode);
		len += Serializer.GetUShortLength(nItemType);
		len += Serializer.GetByteLength(nItemSeq);
		len += Serializer.GetUIntLength(nRemainCount);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(USER_ITEM.nMsgID));
		}

		// Writes long, ushort, byte, then uint. Load has to read this exact sequence.
		Serializer.SaveLong(stream, nItemCode);
		Serializer.SaveUShort(stream, nItemType);
		Serializer.SaveByte(stream, nItemSeq);
		Serializer.SaveUInt(stream, nRemainCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A wrong identifier aborts the load with a message that names this type.
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != USER_ITEM.nMsgID)
			{
				throw new XDRException("USER_ITEM.Load() - Invalid message identifier");
			}
		}

		nItemCode = Serializer.LoadLong(stream);
		nItemType = Serializer.LoadUShort(stream);
		nItemSeq = Serializer.LoadByte(stream);
		nRemainCount = Serializer.LoadUInt(stream);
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


/// <summary>
/// Pairs a type value with an amount, both signed 32-bit ints.
/// </summary>
public sealed class XDRFixedReward : XDR.IMessage
{
	public const int nMsgID = 89190074;
	private bool bSubMessageFlag;

	public int type;
	public int amount;


	public XDRFixedReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return XDRFixedReward.nMsgID;
	}

	public override string GetName()
	{
		return "XDRFixedReward";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(XDRFixedReward.nMsgID);
		}

		len += Serializer.GetIntLength(type);
		len += Serializer.GetIntLength(amount);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(XDRFixedReward.nMsgID));
		}

		// type is written before amount. Swapping these two lines would silently swap the values a
		// reader sees, because both fields share one wire type.
		Serializer.SaveInt(stream, type);
		Serializer.SaveInt(stream, amount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != XDRFixedReward.nMsgID)
			{
				throw new XDRException("XDRFixedReward.Load() - Invalid message identifier");
			}
		}

		type = Serializer.LoadInt(stream);
		amount = Serializer.LoadInt(stream);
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


/// <summary>
/// Extends the type and amount pair with a uint day and a boolean isRewarded, all written in
/// declaration order.
/// </summary>
public sealed class XDRNewbieStampReward : XDR.IMessage
{
	public const int nMsgID = 112283210;
	private bool bSubMessageFlag;

	public int type;
	public int amount;
	public uint day;
	public bool isRewarded;


	public XDRNewbieStampReward()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return XDRNewbieStampReward.nMsgID;
	}

	public override string GetName()
	{
		return "XDRNewbieStampReward";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(XDRNewbieStampReward.nMsgID);
		}

		len += Serializer.GetIntLength(type);
		len += Serializer.GetIntLength(amount);
		len += Serializer.GetUIntLength(day);
		// The boolean adds its own length from GetBooleanLength, which keeps the total in line
		// with SaveBoolean.
		len += Serializer.GetBooleanLength(isRewarded);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(XDRNewbieStampReward.nMsgID));
		}

		Serializer.SaveInt(stream, type);
		Serializer.SaveInt(stream, amount);
		Serializer.SaveUInt(stream, day);
		// The boolean is written last, and Load reads it last.
		Serializer.SaveBoolean(stream, isRewarded);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != XDRNewbieStampReward.nMsgID)
			{
				throw new XDRException("XDRNewbieStampReward.Load() - Invalid message identifier");
			}
		}

		type = Serializer.LoadInt(stream);
		amount = Serializer.LoadInt(stream);
		day = Serializer.LoadUInt(stream);
		isRewarded = Serializer.LoadBoolean(stream);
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


/// <summary>
/// Holds a list of strings that is sent as a count followed by each string in UTF-8.
/// </summary>
public sealed class FRIENDS_LEVEL_PLAYINFO : XDR.IMessage
{
	public const int nMsgID = 8747322;
	private bool bSubMessageFlag;

	/// <summary>
	/// Initialised here, so a new object always has a list. Load clears and refills this same
	/// instance instead of replacing it, so any outside reference to it sees the loaded contents.
	/// </summary>
	public List<string> lstFriendMidList = new List<string>();


	public FRIENDS_LEVEL_PLAYINFO()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return FRIENDS_LEVEL_PLAYINFO.nMsgID;
	}

	public override string GetName()
	{
		return "FRIENDS_LEVEL_PLAYINFO";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(FRIENDS_LEVEL_PLAYINFO.nMsgID);
		}

		// sizeof(int) is 4, matching the raw Int32 count that Save writes, so an empty list still
		// costs these 4 bytes. For example, two strings total 4 plus GetStringLength of each
		// string, plus the identifier when standalone.
		len += sizeof(int);
		IEnumerator<string> iter_lstFriendMidList = lstFriendMidList.GetEnumerator();
		while(iter_lstFriendMidList.MoveNext())
		{
			// Keep the encoding name identical in GetLength, Save and Load, so that the computed
			// length and the written bytes use the same encoding.
			len += Serializer.GetStringLength(iter_lstFriendMidList.Current, "utf-8");
		}

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(FRIENDS_LEVEL_PLAYINFO.nMsgID));
		}

		// The count is written directly with stream.Write after HostToNetworkOrder, like the
		// identifier, rather than through Serializer. Load reads it back with ReadInt32 and
		// NetworkToHostOrder.
		stream.Write(IPAddress.HostToNetworkOrder(lstFriendMidList.Count));
		IEnumerator<string> iter_lstFriendMidList = lstFriendMidList.GetEnumerator();
		while(iter_lstFriendMidList.MoveNext())
		{
			Serializer.SaveString(stream, iter_lstFriendMidList.Current, "utf-8");
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != FRIENDS_LEVEL_PLAYINFO.nMsgID)
			{
				throw new XDRException("FRIENDS_LEVEL_PLAYINFO.Load() - Invalid message identifier");
			}
		}

		// Clearing first makes loading into a reused object replace the old contents rather than
		// append to them.
		lstFriendMidList.Clear();
		// A count of zero or less makes the loop run zero times, which leaves the list empty. If a
		// string read throws partway through, the list keeps the strings added before it.
		int nSize0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i=0; i<nSize0; ++i)
		{
			string stringDummy;

			stringDummy = Serializer.LoadString(stream, "utf-8");
			lstFriendMidList.Add(stringDummy);
		}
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


/// <summary>
/// Item entry of a uint code, a ushort type and a uint count. GAMEGOODS embeds a whole instance of
/// it.
/// </summary>
public sealed class GAMEITEM : XDR.IMessage
{
	public const int nMsgID = 236149018;
	private bool bSubMessageFlag;

	public uint nItemCode;
	public ushort nItemType;
	public uint nItemCount;

	public GAMEITEM()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return GAMEITEM.nMsgID;
	}

	public override string GetName()
	{
		return "GAMEITEM";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(GAMEITEM.nMsgID);
		}

		len += Serializer.GetUIntLength(nItemCode);
		len += Serializer.GetUShortLength(nItemType);
		len += Serializer.GetUIntLength(nItemCount);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(GAMEITEM.nMsgID));
		}

		// Writes uint, ushort, then uint. Load reads the same three in the same order.
		Serializer.SaveUInt(stream, nItemCode);
		Serializer.SaveUShort(stream, nItemType);
		Serializer.SaveUInt(stream, nItemCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != GAMEITEM.nMsgID)
			{
				throw new XDRException("GAMEITEM.Load() - Invalid message identifier");
			}
		}

		nItemCode = Serializer.LoadUInt(stream);
		nItemType = Serializer.LoadUShort(stream);
		nItemCount = Serializer.LoadUInt(stream);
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


/// <summary>
/// Shop entry made of three uint values, a UTF-8 name, a nested GAMEITEM and a package flag. The
/// nested item sits between the name and the flag.
/// </summary>
public sealed class GAMEGOODS : XDR.IMessage
{
	public const int nMsgID = 93254986;
	private bool bSubMessageFlag;

	public uint nGoodsNo;
	public uint nGoodsPrice;
	public uint nGoodsDiscountRatio;
	/// <summary>
	/// Starts as null and gets a value only when the caller assigns one or Load reads one.
	/// </summary>
	public string strGoodsName;
	/// <summary>
	/// Created together with the record and filled in place by Load, so it stays non-null unless a
	/// caller replaces it.
	/// </summary>
	public GAMEITEM oItemInfo = new GAMEITEM();
	public bool isPackage;


	public GAMEGOODS()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return GAMEGOODS.nMsgID;
	}

	public override string GetName()
	{
		return "GAMEGOODS";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(GAMEGOODS.nMsgID);
		}

		len += Serializer.GetUIntLength(nGoodsNo);
		len += Serializer.GetUIntLength(nGoodsPrice);
		len += Serializer.GetUIntLength(nGoodsDiscountRatio);
		len += Serializer.GetStringLength(strGoodsName, "utf-8");
		// The nested item adds its length through GetMessageLength. This class does not set
		// oItemInfo's sub-message flag itself.
		len += Serializer.GetMessageLength(oItemInfo);
		len += Serializer.GetBooleanLength(isPackage);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(GAMEGOODS.nMsgID));
		}

		Serializer.SaveUInt(stream, nGoodsNo);
		Serializer.SaveUInt(stream, nGoodsPrice);
		Serializer.SaveUInt(stream, nGoodsDiscountRatio);
		Serializer.SaveString(stream, strGoodsName, "utf-8");
		// The nested item is written through the Serializer after the name and before isPackage,
		// and Load reads it at the same position.
		Serializer.SaveMessage(stream, oItemInfo);
		Serializer.SaveBoolean(stream, isPackage);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != GAMEGOODS.nMsgID)
			{
				throw new XDRException("GAMEGOODS.Load() - Invalid message identifier");
			}
		}

		nGoodsNo = Serializer.LoadUInt(stream);
		nGoodsPrice = Serializer.LoadUInt(stream);
		nGoodsDiscountRatio = Serializer.LoadUInt(stream);
		strGoodsName = Serializer.LoadString(stream, "utf-8");
		// LoadMessage fills the existing oItemInfo rather than assigning a new object, so the
		// reference stays the same across loads.
		Serializer.LoadMessage(stream, oItemInfo);
		isPackage = Serializer.LoadBoolean(stream);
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


/// <summary>
/// Flat goods record of five uint fields (no, price, discountedPrice, count, bonus) with no string
/// and no nested record.
/// </summary>
public sealed class GAMEGOODS_V120 : XDR.IMessage
{
	public const int nMsgID = 104362346;
	private bool bSubMessageFlag;

	public uint no;
	public uint price;
	public uint discountedPrice;
	public uint count;
	public uint bonus;


	public GAMEGOODS_V120()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return GAMEGOODS_V120.nMsgID;
	}

	public override string GetName()
	{
		return "GAMEGOODS_V120";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(GAMEGOODS_V120.nMsgID);
		}

		// Every field is a uint, so the body length is five GetUIntLength terms, plus the
		// identifier when standalone.
		len += Serializer.GetUIntLength(no);
		len += Serializer.GetUIntLength(price);
		len += Serializer.GetUIntLength(discountedPrice);
		len += Serializer.GetUIntLength(count);
		len += Serializer.GetUIntLength(bonus);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(GAMEGOODS_V120.nMsgID));
		}

		Serializer.SaveUInt(stream, no);
		Serializer.SaveUInt(stream, price);
		Serializer.SaveUInt(stream, discountedPrice);
		Serializer.SaveUInt(stream, count);
		Serializer.SaveUInt(stream, bonus);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != GAMEGOODS_V120.nMsgID)
			{
				throw new XDRException("GAMEGOODS_V120.Load() - Invalid message identifier");
			}
		}

        // Reads the five uints in the order Save writes them. Reordering either side silently
        // swaps values such as price and discountedPrice.
        no = Serializer.LoadUInt(stream);
        price = Serializer.LoadUInt(stream);
        discountedPrice = Serializer.LoadUInt(stream);
        count = Serializer.LoadUInt(stream);
        bonus = Serializer.LoadUInt(stream);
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


/// <summary>
/// One ranking row: a ushort rank, the string strFriendMid, then ushort nLevel, nMedals and
/// remainGiveHPSec.
/// </summary>
public sealed class FRIEND_RANKINGINFO : XDR.IMessage
{
	public const int nMsgID = 190636970;
	private bool bSubMessageFlag;

	public ushort nRank;
	/// <summary>
	/// Starts as null until it is assigned or loaded.
	/// </summary>
	public string strFriendMid;
	public ushort nLevel;
	public ushort nMedals;
	public ushort remainGiveHPSec;


	public FRIEND_RANKINGINFO()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return FRIEND_RANKINGINFO.nMsgID;
	}

	public override string GetName()
	{
		return "FRIEND_RANKINGINFO";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(FRIEND_RANKINGINFO.nMsgID);
		}

		len += Serializer.GetUShortLength(nRank);
		// The only string field. GetStringLength receives the string and its encoding, so this
		// term can differ from row to row, unlike the four ushort terms.
		len += Serializer.GetStringLength(strFriendMid, "utf-8");
		len += Serializer.GetUShortLength(nLevel);
		len += Serializer.GetUShortLength(nMedals);
		len += Serializer.GetUShortLength(remainGiveHPSec);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(FRIEND_RANKINGINFO.nMsgID));
		}

		Serializer.SaveUShort(stream, nRank);
		// The string is written second, between rank and level, so its size sets the position of
		// every later field.
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveUShort(stream, nLevel);
		Serializer.SaveUShort(stream, nMedals);
		Serializer.SaveUShort(stream, remainGiveHPSec);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != FRIEND_RANKINGINFO.nMsgID)
			{
				throw new XDRException("FRIEND_RANKINGINFO.Load() - Invalid message identifier");
			}
		}

		nRank = Serializer.LoadUShort(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		nLevel = Serializer.LoadUShort(stream);
		nMedals = Serializer.LoadUShort(stream);
		remainGiveHPSec = Serializer.LoadUShort(stream);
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


/// <summary>
/// Price entry: a byte nMoneyType followed by a ushort nPrice.
/// </summary>
public sealed class STAGE_OPEN_PRICEINFO : XDR.IMessage
{
	public const int nMsgID = 103711498;
	private bool bSubMessageFlag;

	public byte nMoneyType;
	public ushort nPrice;


	public STAGE_OPEN_PRICEINFO()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return STAGE_OPEN_PRICEINFO.nMsgID;
	}

	public override string GetName()
	{
		return "STAGE_OPEN_PRICEINFO";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(STAGE_OPEN_PRICEINFO.nMsgID);
		}

		len += Serializer.GetByteLength(nMoneyType);
		len += Serializer.GetUShortLength(nPrice);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(STAGE_OPEN_PRICEINFO.nMsgID));
		}

		// The byte is written first and the ushort second, matching the reads in Load.
		Serializer.SaveByte(stream, nMoneyType);
		Serializer.SaveUShort(stream, nPrice);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != STAGE_OPEN_PRICEINFO.nMsgID)
			{
				throw new XDRException("STAGE_OPEN_PRICEINFO.Load() - Invalid message identifier");
			}
		}

		nMoneyType = Serializer.LoadByte(stream);
		nPrice = Serializer.LoadUShort(stream);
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


/// <summary>
/// Wraps a list of STAGE_OPEN_PRICEINFO records behind an element count.
/// </summary>
public sealed class STAGE_OPEN_PRICEINFO_LIST : XDR.IMessage
{
	public const int nMsgID = 230626522;
	private bool bSubMessageFlag;

	/// <summary>
	/// Initialised here and refilled in place by Load, like the other list fields in these records.
	/// </summary>
	public List<STAGE_OPEN_PRICEINFO> stageOpenPrice = new List<STAGE_OPEN_PRICEINFO>();


	public STAGE_OPEN_PRICEINFO_LIST()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return STAGE_OPEN_PRICEINFO_LIST.nMsgID;
	}

	public override string GetName()
	{
		return "STAGE_OPEN_PRICEINFO_LIST";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(STAGE_OPEN_PRICEINFO_LIST.nMsgID);
		}

		// Four bytes for the count, then GetMessageLength of each element. An empty list gives 4,
		// plus the identifier when standalone.
		len += sizeof(int);
		IEnumerator<STAGE_OPEN_PRICEINFO> iter_stageOpenPrice = stageOpenPrice.GetEnumerator();
		while(iter_stageOpenPrice.MoveNext())
		{
			len += Serializer.GetMessageLength(iter_stageOpenPrice.Current);
		}

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(STAGE_OPEN_PRICEINFO_LIST.nMsgID));
		}

		// The count uses the same raw network-order Int32 as the string and long lists.
		stream.Write(IPAddress.HostToNetworkOrder(stageOpenPrice.Count));
		IEnumerator<STAGE_OPEN_PRICEINFO> iter_stageOpenPrice = stageOpenPrice.GetEnumerator();
		while(iter_stageOpenPrice.MoveNext())
		{
			Serializer.SaveMessage(stream, iter_stageOpenPrice.Current);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != STAGE_OPEN_PRICEINFO_LIST.nMsgID)
			{
				throw new XDRException("STAGE_OPEN_PRICEINFO_LIST.Load() - Invalid message identifier");
			}
		}

		// Cleared before the count is read, so reloading replaces the contents. If an element load
		// throws, the elements read before it remain.
		stageOpenPrice.Clear();
		// A count of zero or less adds nothing and leaves the list empty.
		int nSize0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i=0; i<nSize0; ++i)
		{
			// A new object is created for each element, so each list entry is a separate instance.
			// Reusing one object would leave every entry pointing at the last record read.
			STAGE_OPEN_PRICEINFO stageOpenPriceDummy = new STAGE_OPEN_PRICEINFO();

			Serializer.LoadMessage(stream, stageOpenPriceDummy);
			stageOpenPrice.Add(stageOpenPriceDummy);
		}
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


/// <summary>
/// Currency snapshot: uint nRuby, ushort nHeart and nRestoreHeartTime, uint nFriendsCoin and byte
/// nMailCount, in that order.
/// </summary>
public sealed class USER_MONEYINFO : XDR.IMessage
{
	public const int nMsgID = 124178042;
	private bool bSubMessageFlag;

	public uint nRuby;
	public ushort nHeart;
	public ushort nRestoreHeartTime;
	/// <summary>
	/// Declared uint here, the same width as in RES_ShareRankingReward.
	/// </summary>
	public uint nFriendsCoin;
	public byte nMailCount;


	public USER_MONEYINFO()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return USER_MONEYINFO.nMsgID;
	}

	public override string GetName()
	{
		return "USER_MONEYINFO";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(USER_MONEYINFO.nMsgID);
		}

		len += Serializer.GetUIntLength(nRuby);
		len += Serializer.GetUShortLength(nHeart);
		len += Serializer.GetUShortLength(nRestoreHeartTime);
		len += Serializer.GetUIntLength(nFriendsCoin);
		len += Serializer.GetByteLength(nMailCount);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(USER_MONEYINFO.nMsgID));
		}

		Serializer.SaveUInt(stream, nRuby);
		Serializer.SaveUShort(stream, nHeart);
		Serializer.SaveUShort(stream, nRestoreHeartTime);
		Serializer.SaveUInt(stream, nFriendsCoin);
		// The byte is written last, after the two uints with the two ushorts between them.
		Serializer.SaveByte(stream, nMailCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != USER_MONEYINFO.nMsgID)
			{
				throw new XDRException("USER_MONEYINFO.Load() - Invalid message identifier");
			}
		}

		// Read order mirrors Save. Moving any read shifts all the fields after it.
		nRuby = Serializer.LoadUInt(stream);
        nHeart = Serializer.LoadUShort(stream);
        nRestoreHeartTime = Serializer.LoadUShort(stream);
        nFriendsCoin = Serializer.LoadUInt(stream);
        nMailCount = Serializer.LoadByte(stream);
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


/// <summary>
/// A ushort stage number followed by a counted list of 64-bit numbers.
/// </summary>
public sealed class FRIENDS_PLAY_STAGEINFO : XDR.IMessage
{
	public const int nMsgID = 206475514;
	private bool bSubMessageFlag;

	public ushort nStage;
	/// <summary>
	/// Initialised here, so a new object always has a list. Load clears and refills this instance.
	/// </summary>
	public List<long> lstFriendNoList = new List<long>();


	public FRIENDS_PLAY_STAGEINFO()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return FRIENDS_PLAY_STAGEINFO.nMsgID;
	}

	public override string GetName()
	{
		return "FRIENDS_PLAY_STAGEINFO";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(FRIENDS_PLAY_STAGEINFO.nMsgID);
		}

		len += Serializer.GetUShortLength(nStage);
		// Four bytes for the count, then one GetLongLength per entry. For example, three entries
		// give GetUShortLength(nStage) + 4 + three GetLongLength terms.
		len += sizeof(int);
		IEnumerator<long> iter_lstFriendNoList = lstFriendNoList.GetEnumerator();
		while(iter_lstFriendNoList.MoveNext())
		{
			len += Serializer.GetLongLength(iter_lstFriendNoList.Current);
		}

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(FRIENDS_PLAY_STAGEINFO.nMsgID));
		}

		// nStage comes before the count. Load reads it before it clears the list.
		Serializer.SaveUShort(stream, nStage);
		stream.Write(IPAddress.HostToNetworkOrder(lstFriendNoList.Count));
		IEnumerator<long> iter_lstFriendNoList = lstFriendNoList.GetEnumerator();
		while(iter_lstFriendNoList.MoveNext())
		{
			Serializer.SaveLong(stream, iter_lstFriendNoList.Current);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != FRIENDS_PLAY_STAGEINFO.nMsgID)
			{
				throw new XDRException("FRIENDS_PLAY_STAGEINFO.Load() - Invalid message identifier");
			}
		}

		nStage = Serializer.LoadUShort(stream);
		lstFriendNoList.Clear();
		// The count is converted back from network order. A count of zero or less leaves the list
		// empty after the clear.
		int nSize0 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i=0; i<nSize0; ++i)
		{
			long longDummy;

			longDummy = Serializer.LoadLong(stream);
			lstFriendNoList.Add(longDummy);
		}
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


/// <summary>
/// A ushort level and a byte medal count.
/// </summary>
public sealed class LEVEL_PLAYINFO : XDR.IMessage
{
	public const int nMsgID = 209364570;
	private bool bSubMessageFlag;

	public ushort nLevel;
	/// <summary>
	/// Declared as a byte here but as a ushort in FRIEND_RANKINGINFO, so this record can hold medal
	/// values only from 0 to 255.
	/// </summary>
	public byte nMedals;


	public LEVEL_PLAYINFO()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return LEVEL_PLAYINFO.nMsgID;
	}

	public override string GetName()
	{
		return "LEVEL_PLAYINFO";
	}

	public override int GetLength()
	{
		int len = 0;
		
		if (!bSubMessageFlag)
		{
			len += Serializer.GetIntLength(LEVEL_PLAYINFO.nMsgID);
		}

		len += Serializer.GetUShortLength(nLevel);
		len += Serializer.GetByteLength(nMedals);

		return len;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(LEVEL_PLAYINFO.nMsgID));
		}

		Serializer.SaveUShort(stream, nLevel);
		Serializer.SaveByte(stream, nMedals);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nId != LEVEL_PLAYINFO.nMsgID)
			{
				throw new XDRException("LEVEL_PLAYINFO.Load() - Invalid message identifier");
			}
		}

		// Reads ushort then byte, the same order Save writes them.
		nLevel = Serializer.LoadUShort(stream);
		nMedals = Serializer.LoadByte(stream);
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
