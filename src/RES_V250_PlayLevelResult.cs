/*
 * Serializes a level result: scalar status fields, a uint bonusCoinGather, a count-prefixed list
 * of FRIEND_LEVEL_SCORE_RANKINGINFO messages, three nested messages and a single nested
 * levelSkipGoods message. The payload follows an optional big-endian message identifier header
 * that the private sub-message flag suppresses. GetLength, Save and Load each visit the fields in
 * the same fixed order because the stream carries no tags. Load replaces the list contents and
 * fills every nested message in place.
 */
using XDR;
using System;
using System.Net;
using System.IO;
using XDR.Translator;
using System.Collections.Generic;

public sealed class RES_V250_PlayLevelResult : IMessage
{
	public const int nMsgID = 114613306;
	
	private bool bSubMessageFlag;

	public int resultCode;
	public uint levelId;
	public bool isComplete;
	public bool isLevelSkip;
	public uint score;
	public uint medal;
	public uint bonusCoinGather;
	/// <summary>
	/// Load clears and refills this list with newly constructed entries; Save writes them in list
	/// order after an Int32 count.
	/// </summary>
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public bool isRankingChange;
	public bool isLevelOvertaking;
	public LEVE_PLAY_RANKING oPlayRanking = new LEVE_PLAY_RANKING();
	public LEVEL_FRIENDS_OVERTAKING oLevelOvertaking = new LEVEL_FRIENDS_OVERTAKING();
	public RANKING_SHARE_REWARD oRankingRewardInfo = new RANKING_SHARE_REWARD();
	public bool isItemConsumeOnLevelStart;
	/// <summary>
	/// A single nested message, which every method sizes, saves and loads last.
	/// </summary>
	public GAMEGOODS_V120 levelSkipGoods = new GAMEGOODS_V120();

	public RES_V250_PlayLevelResult()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return RES_V250_PlayLevelResult.nMsgID;
	}

	public override string GetName()
	{
		return "RES_V250_PlayLevelResult";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		// With the flag set, the length leaves out the identifier header, matching what Save
		// writes and Load expects.
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(RES_V250_PlayLevelResult.nMsgID);
		}
		
		nLen += Serializer.GetIntLength(this.resultCode);
		nLen += Serializer.GetUIntLength(this.levelId);
		nLen += Serializer.GetBooleanLength(this.isComplete);
		nLen += Serializer.GetBooleanLength(this.isLevelSkip);
		nLen += Serializer.GetUIntLength(this.score);
		nLen += Serializer.GetUIntLength(this.medal);
		nLen += Serializer.GetUIntLength(this.bonusCoinGather);
		// Four bytes for the Int32 ranking-entry count that Save writes raw before the entries.
		nLen += 4;
		foreach (IMessage message in lstFriendLevelScoreRanking)
		{
			nLen += Serializer.GetMessageLength(message);
		}
		nLen += Serializer.GetBooleanLength(this.isRankingChange);
		nLen += Serializer.GetBooleanLength(this.isLevelOvertaking);
		nLen += Serializer.GetMessageLength(this.oPlayRanking);
		nLen += Serializer.GetMessageLength(this.oLevelOvertaking);
		nLen += Serializer.GetMessageLength(this.oRankingRewardInfo);
		nLen += Serializer.GetBooleanLength(this.isItemConsumeOnLevelStart);
		// This is the last field counted, so any field added to Save and Load must also be added
		// here or the length will come up short.
		nLen += Serializer.GetMessageLength(this.levelSkipGoods);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(RES_V250_PlayLevelResult.nMsgID));
		}
		
		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveUInt(stream, this.levelId);
		Serializer.SaveBoolean(stream, this.isComplete);
		Serializer.SaveBoolean(stream, this.isLevelSkip);
		Serializer.SaveUInt(stream, this.score);
		Serializer.SaveUInt(stream, this.medal);
		Serializer.SaveUInt(stream, this.bonusCoinGather);
		// The count is written big-endian, so a list of two entries starts with the bytes 00 00 00
		// 02.
		stream.Write(IPAddress.HostToNetworkOrder(lstFriendLevelScoreRanking.Count));
		foreach (IMessage message in lstFriendLevelScoreRanking)
		{
			Serializer.SaveMessage(stream, message);
		}
		Serializer.SaveBoolean(stream, this.isRankingChange);
		Serializer.SaveBoolean(stream, this.isLevelOvertaking);
		Serializer.SaveMessage(stream, this.oPlayRanking);
		Serializer.SaveMessage(stream, this.oLevelOvertaking);
		Serializer.SaveMessage(stream, this.oRankingRewardInfo);
		Serializer.SaveBoolean(stream, this.isItemConsumeOnLevelStart);
		Serializer.SaveMessage(stream, this.levelSkipGoods);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// An unexpected identifier throws XDRException before any field is read.
			if (nMsgID != RES_V250_PlayLevelResult.nMsgID)
			    throw new XDRException("RES_V250_PlayLevelResult.Load() - Invalid message identifier");
		}
		
		this.resultCode = Serializer.LoadInt(stream);
		this.levelId = Serializer.LoadUInt(stream);
		this.isComplete = Serializer.LoadBoolean(stream);
		this.isLevelSkip = Serializer.LoadBoolean(stream);
		this.score = Serializer.LoadUInt(stream);
		this.medal = Serializer.LoadUInt(stream);
		this.bonusCoinGather = Serializer.LoadUInt(stream);
		// Cleared so a reload into this object yields only the entries just read; a count of zero
		// or less adds none.
		lstFriendLevelScoreRanking.Clear();
		int count1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
	    for (int i = 0; i < count1; i++)
		{
			// Each entry gets its own instance before Serializer.LoadMessage fills it.
			FRIEND_LEVEL_SCORE_RANKINGINFO item1 = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Serializer.LoadMessage(stream, item1);
			lstFriendLevelScoreRanking.Add(item1);
		}
		this.isRankingChange = Serializer.LoadBoolean(stream);
		this.isLevelOvertaking = Serializer.LoadBoolean(stream);
		Serializer.LoadMessage(stream, this.oPlayRanking);
		Serializer.LoadMessage(stream, this.oLevelOvertaking);
		Serializer.LoadMessage(stream, this.oRankingRewardInfo);
		this.isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
		// Filled in place; Load reads nothing after this field, so any trailing bytes stay in the
		// stream.
		Serializer.LoadMessage(stream, this.levelSkipGoods);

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
