/*
 * Serializes a level result: scalar status fields, a count-prefixed list of
 * FRIEND_LEVEL_SCORE_RANKINGINFO messages, three nested messages and a count-prefixed map from
 * uint keys to GAMEGOODS_V120 messages. A big-endian message identifier header leads the payload
 * unless the private sub-message flag is set. GetLength, Save and Load walk the fields in one
 * fixed order, with no tags or per-field lengths, so all three must change together. Load rebuilds
 * both collections from scratch and fills the three nested messages in place.
 */
using XDR;
using System;
using System.Net;
using System.IO;
using XDR.Translator;
using System.Collections.Generic;

public sealed class RES_V200_PlayLevelResult : IMessage
{
	public const int nMsgID = 213420794;
	
	private bool bSubMessageFlag;

	public int resultCode;
	public uint levelId;
	public bool isComplete;
	public bool isLevelSkip;
	public uint score;
	public uint medal;
	/// <summary>
	/// Load fills it with newly constructed elements, and Save writes them in list order.
	/// </summary>
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public bool isRankingChange;
	public bool isLevelOvertaking;
	public LEVE_PLAY_RANKING oPlayRanking = new LEVE_PLAY_RANKING();
	public LEVEL_FRIENDS_OVERTAKING oLevelOvertaking = new LEVEL_FRIENDS_OVERTAKING();
	public RANKING_SHARE_REWARD oRankingRewardInfo = new RANKING_SHARE_REWARD();
	public bool isItemConsumeOnLevelStart;
	/// <summary>
	/// Saved in whatever order the dictionary enumerates, which Dictionary does not guarantee. Load
	/// restores the entries by key, so what carries over is each key paired with its value.
	/// </summary>
	public Dictionary<uint, GAMEGOODS_V120> purchasableGoods = new Dictionary<uint, GAMEGOODS_V120>();

	public RES_V200_PlayLevelResult()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{
		return RES_V200_PlayLevelResult.nMsgID;
	}

	public override string GetName()
	{
		return "RES_V200_PlayLevelResult";
	}
	
	public override int GetLength()
	{
		int nLen = 0;
		
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(RES_V200_PlayLevelResult.nMsgID);
		}
		
		nLen += Serializer.GetIntLength(this.resultCode);
		nLen += Serializer.GetUIntLength(this.levelId);
		nLen += Serializer.GetBooleanLength(this.isComplete);
		nLen += Serializer.GetBooleanLength(this.isLevelSkip);
		nLen += Serializer.GetUIntLength(this.score);
		nLen += Serializer.GetUIntLength(this.medal);
		// Four bytes for the Int32 count of ranking entries; each entry then adds its own message
		// length.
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
		// Four bytes for the Int32 count of goods entries; each entry adds a uint key and its
		// message length, so two entries add 4 plus two key lengths plus two message lengths.
		nLen += 4;
		foreach (KeyValuePair<uint, GAMEGOODS_V120> kvp in purchasableGoods)
		{
			nLen += Serializer.GetUIntLength(kvp.Key);
			nLen += Serializer.GetMessageLength(kvp.Value);
		}
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(RES_V200_PlayLevelResult.nMsgID));
		}
		
		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveUInt(stream, this.levelId);
		Serializer.SaveBoolean(stream, this.isComplete);
		Serializer.SaveBoolean(stream, this.isLevelSkip);
		Serializer.SaveUInt(stream, this.score);
		Serializer.SaveUInt(stream, this.medal);
		// The count is written as a raw big-endian Int32 ahead of the entries, matching the 4
		// added in GetLength.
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
		// Each entry is written key first, then value, which is the order Load reads them back in.
		stream.Write(IPAddress.HostToNetworkOrder(purchasableGoods.Count));
		foreach (KeyValuePair<uint, GAMEGOODS_V120> kvp in purchasableGoods)
		{
			Serializer.SaveUInt(stream, kvp.Key);
			Serializer.SaveMessage(stream, kvp.Value);
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_V200_PlayLevelResult.nMsgID)
			    throw new XDRException("RES_V200_PlayLevelResult.Load() - Invalid message identifier");
		}
		
		this.resultCode = Serializer.LoadInt(stream);
		this.levelId = Serializer.LoadUInt(stream);
		this.isComplete = Serializer.LoadBoolean(stream);
		this.isLevelSkip = Serializer.LoadBoolean(stream);
		this.score = Serializer.LoadUInt(stream);
		this.medal = Serializer.LoadUInt(stream);
		// Both collections are cleared before refilling so a reused object holds only the entries
		// just read; a count of zero or less reads no entries.
		lstFriendLevelScoreRanking.Clear();
		int count1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
	    for (int i = 0; i < count1; i++)
		{
			// A new instance for each entry keeps the list elements from sharing state.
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
		purchasableGoods.Clear();
		int count2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
	    for (int i = 0; i < count2; i++)
		{
			uint key = Serializer.LoadUInt(stream);
			GAMEGOODS_V120 value = new GAMEGOODS_V120();
			Serializer.LoadMessage(stream, value);
			// Dictionary.Add throws ArgumentException if the stream carries the same key twice,
			// which stops the load with the dictionary only partly filled.
			purchasableGoods.Add(key, value);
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
