/*
 * Declares four independent XDR messages, each a short fixed list of unsigned ints, ints,
 * booleans, an unsigned short or UTF-8 strings, with its own constant identifier. Every class
 * follows one pattern. GetLength adds up the serializer's size for each field, and Save and Load
 * write and read the fields in the order given by the numbered comments. The per-instance
 * sub-message flag decides whether a network-order identifier precedes the fields. The classes
 * share no state, and calling Load on the wrong class for the data throws XDRException at the
 * identifier check.
 */
using System;
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//POST_CMD_PLAYER_LEVEL_CLEAR_REWARD_INFO	0x0f908bca	261131210
public sealed class LEVEL_CLEAR_REWARD_INFO : XDR.IMessage
{
	public const int	nMsgID = 261131210;
	/// <summary>
	/// False by default. Set it through SetSubMessageFlag before calling GetLength, Save or Load,
	/// since all three branch on it and must agree for one message.
	/// </summary>
	private bool 		bSubMessageFlag = false;

	public UInt32 nCommonRewardType;
	public UInt32 nRewardAmount;
	public bool	  isRewarded;

	public LEVEL_CLEAR_REWARD_INFO()
	{
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "LEVEL_CLEAR_REWARD_INFO";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			// The identifier is counted with GetIntLength because it is a signed int, even though
			// the fields after it use GetUIntLength. When the flag is true this term is skipped
			// and the total covers only the three fields.
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += Translator.Serializer.GetUIntLength(nCommonRewardType);
		nLength += Translator.Serializer.GetUIntLength(nRewardAmount);
		nLength += Translator.Serializer.GetBooleanLength(isRewarded);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		// Skipped for sub-messages. Otherwise the identifier is converted with HostToNetworkOrder
		// before BinaryWriter writes it, matching the NetworkToHostOrder conversion applied in
		// Load.
		if (!this.bSubMessageFlag)
		{
			// Save message identifier.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		// 0 UNSINGED INT nCommonRewardType
		Translator.Serializer.SaveUInt(stream, nCommonRewardType);
		// 1 UNSINGED INT nRewardAmount
		Translator.Serializer.SaveUInt(stream, nRewardAmount);
		// 2 BOOLEAN      isRewarded
		Translator.Serializer.SaveBoolean(stream, isRewarded);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int realMsgID;

			// Read message identifier and check whether it's a valid one.
			realMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// Rejects data whose first int32 differs from this class's identifier, so an
			// EVENT_STAGE_ENABLE_INFO stream passed here throws instead of having its leading
			// boolean misread as nCommonRewardType.
			if (realMsgID != nMsgID)
			{
				throw new XDR.XDRException("LEVEL_CLEAR_REWARD_INFO.Load() - Invalid message identifier");
			}
		}

		// 0 UNSINGED INT nCommonRewardType
		nCommonRewardType = Translator.Serializer.LoadUInt(stream);
		// 1 UNSINGED INT nRewardAmount
		nRewardAmount = Translator.Serializer.LoadUInt(stream);
		// 2 BOOLEAN      isRewarded
		isRewarded = Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};

//POST_CMD_PLAYER_EVENT_STAGE_ENABLE_INFO	0x0f7b631a	259744538
public sealed class EVENT_STAGE_ENABLE_INFO : XDR.IMessage
{
	public const int	nMsgID = 259744538;
	private bool 		bSubMessageFlag = false;

	public bool	  isEventOpen;
	public UInt32 nEventRemainTime;
	public bool   isRewardPeriod;

	public EVENT_STAGE_ENABLE_INFO()
	{
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "EVENT_STAGE_ENABLE_INFO";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		// The sum mixes GetBooleanLength and GetUIntLength in field order, with four terms for a
		// standalone message and three for a sub-message.
		nLength += Translator.Serializer.GetBooleanLength(isEventOpen);
		nLength += Translator.Serializer.GetUIntLength(nEventRemainTime);
		nLength += Translator.Serializer.GetBooleanLength(isRewardPeriod);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Save message identifier.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		// 0 BOOLEAN      isEventOpen
		Translator.Serializer.SaveBoolean(stream, isEventOpen);
		// 1 UNSINGED INT nEventRemainTime;
		Translator.Serializer.SaveUInt(stream, nEventRemainTime);
		// 2 BOOLEAN      isRewardPeriod;
		Translator.Serializer.SaveBoolean(stream, isRewardPeriod);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int realMsgID;

			// Read message identifier and check whether it's a valid one.
			realMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// On a mismatch nothing after the identifier is read, so the three fields keep
			// whatever values they had before the call.
			if (realMsgID != nMsgID)
			{
				throw new XDR.XDRException("EVENT_STAGE_ENABLE_INFO.Load() - Invalid message identifier");
			}
		}

		// 0 BOOLEAN      isEventOpen
		isEventOpen = Translator.Serializer.LoadBoolean(stream);
		// 1 UNSINGED INT nEventRemainTime;
		nEventRemainTime = Translator.Serializer.LoadUInt(stream);
		// 2 BOOLEAN      isRewardPeriod
		isRewardPeriod = Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};

//POST_CMD_PLAYER_EVENT_STAGE_RANKING_REWARD	0x00c6982a	13015082
public sealed class EVENT_STAGE_RANKING_REWARD : XDR.IMessage
{
	public const int						nMsgID = 13015082;
	private bool 				bSubMessageFlag = false;

	/// <summary>
	/// nRank is unsigned while the two reward fields are signed ints, so Save uses SaveUInt for the
	/// first and SaveInt for the others; Load must mirror that choice field by field.
	/// </summary>
	public UInt32 nRank;
	public int nRewardType;
	public int nRewardAmount;

	public EVENT_STAGE_RANKING_REWARD()
	{
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "EVENT_STAGE_RANKING_REWARD";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += Translator.Serializer.GetUIntLength(nRank);
		nLength += Translator.Serializer.GetIntLength(nRewardType);
		nLength += Translator.Serializer.GetIntLength(nRewardAmount);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Save message identifier.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		// 0 UNSINGED INT nRank
		Translator.Serializer.SaveUInt(stream, nRank);
		// 1 INT          nRewardType
		Translator.Serializer.SaveInt(stream, nRewardType);
		// 2 INT          nRewardAmount
		Translator.Serializer.SaveInt(stream, nRewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
		// Only a standalone message starts with an identifier. With the flag set, the first value
		// read is nRank.
		if (!this.bSubMessageFlag)
		{
			int realMsgID;

			// Read message identifier and check whether it's a valid one.
			realMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (realMsgID != nMsgID)
			{
				throw new XDR.XDRException("EVENT_STAGE_RANKING_REWARD.Load() - Invalid message identifier");
			}
		}

		// 0 UNSINGED INT nRank
		nRank = Translator.Serializer.LoadUInt(stream);
		// 1 INT          nRewardType
		nRewardType = Translator.Serializer.LoadInt(stream);
		// 2 INT          nRewardAmount
		nRewardAmount = Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};

//POST_CMD_PLAYER_EVENT_LEVEL_SCORE_RANKING_PROFILE	0x08582eea	139996906
public sealed class EVENT_LEVEL_SCORE_RANKING_PROFILE : XDR.IMessage
{
	public const int						nMsgID = 139996906;
	private bool 				bSubMessageFlag = false;

	/// <summary>
	/// The only ushort in these four classes, sized with GetUShortLength and written with
	/// SaveUShort, so it holds ranks from 0 to 65535.
	/// </summary>
	public ushort nRank;
	public UInt32 nScore;
	public string strMid;
	public string strNick;
	public string strPictureUrl;

	public EVENT_LEVEL_SCORE_RANKING_PROFILE()
	{
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "EVENT_LEVEL_SCORE_RANKING_PROFILE";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		// Three strings follow the two numbers, so the total grows with the UTF-8 encoded lengths
		// of strMid, strNick and strPictureUrl and can differ between instances. The other three
		// classes here hold no strings.
		nLength += Translator.Serializer.GetUShortLength(nRank);
		nLength += Translator.Serializer.GetUIntLength(nScore);
		nLength += Translator.Serializer.GetStringLength(strMid, "utf-8");
		nLength += Translator.Serializer.GetStringLength(strNick, "utf-8");
		nLength += Translator.Serializer.GetStringLength(strPictureUrl, "utf-8");
		
		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Save message identifier.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		// 0 UNSINGED SHORT nRank
		Translator.Serializer.SaveUShort(stream, nRank);
		// 1 UNSINGED INT   nScore
		Translator.Serializer.SaveUInt(stream, nScore);
		// 2 STRING         strMid
		Translator.Serializer.SaveString(stream, strMid, "utf-8");
		// 3 STRING         strNick
		Translator.Serializer.SaveString(stream, strNick, "utf-8");
		// 4 STRING         strPictureUrl
		Translator.Serializer.SaveString(stream, strPictureUrl, "utf-8");
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int realMsgID;

			// Read message identifier and check whether it's a valid one.
			realMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// After this check the three strings are read with the same "utf-8" name that Save
			// writes them with; the two methods must keep using one encoding name.
			if (realMsgID != nMsgID)
			{
				throw new XDR.XDRException("EVENT_LEVEL_SCORE_RANKING_PROFILE.Load() - Invalid message identifier");
			}
		}

		// 0 UNSINGED SHORT nRank
		nRank = Translator.Serializer.LoadUShort(stream);
		// 1 UNSINGED INT   nScore
		nScore = Translator.Serializer.LoadUInt(stream);
		// 2 STRING         strMid
		strMid = Translator.Serializer.LoadString(stream, "utf-8");
		// 3 STRING         strNick
		strNick = Translator.Serializer.LoadString(stream, "utf-8");
		// 4 STRING         strPictureUrl
		strPictureUrl = Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};
