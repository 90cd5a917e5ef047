/*
 * Serializes the server's reply to a level result. It holds an error code, stage, level, score,
 * medal and flags; then a count-prefixed list of friend ranking entries; then three nested
 * messages mixed with flags; and finally two more flags and two ushort counters. GetLength, Save
 * and Load visit the same fields in the same order, and nested objects are measured, written and
 * read through Serializer's message helpers. The three single nested objects are created with the
 * instance and filled in place by Load, while list entries are created fresh on each load. The
 * sub-message flag controls whether the identifier header is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class RES_PlayLevelResult : XDR.IMessage
{
  public const int nMsgID = 105587402;

  private bool bSubMessageFlag = false;

  public int nErrCode;
  public ushort nPlayStage;
  public ushort nPlayLevel;
  public uint nScore;
  public byte nMedal;
  public bool isComplete;
  public bool doRestart;
  public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking=new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
  public bool isRankingChange;
  /// <summary>
  /// Created up front, so Save and GetLength can always pass it to Serializer whether or not
  /// isRankingChange is set.
  /// </summary>
  public LEVE_PLAY_RANKING oPlayRanking=new LEVE_PLAY_RANKING();
  public bool isLevelOvertaking;
  public LEVEL_FRIENDS_OVERTAKING oLevelOvertaking=new LEVEL_FRIENDS_OVERTAKING();
  public RANKING_SHARE_REWARD oRankingRewardInfo=new RANKING_SHARE_REWARD();
  public bool isLastLevel;
  public bool isPerfectStage;
  public ushort nHeart;
  public ushort nRemainSec;
  public RES_PlayLevelResult()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_PlayLevelResult";
	}
	public override int GetLength()
    {
        int nLen = 0;
        if(this.bSubMessageFlag==false)
    	    nLen += Serializer.GetIntLength(nMsgID);
	    nLen += Serializer.GetIntLength(nErrCode);
	    nLen += Serializer.GetUShortLength(nPlayStage);
	    nLen += Serializer.GetUShortLength(nPlayLevel);
	    nLen += Serializer.GetUIntLength(nScore);
	    nLen += Serializer.GetByteLength(nMedal);
	    nLen += Serializer.GetBooleanLength(isComplete);
	    nLen += Serializer.GetBooleanLength(doRestart);
	    // Four bytes for the list count. The entries carry no key, only their own nested length.
	    nLen += 4;
	    // Iterating as IMessage lets each list entry go through GetMessageLength like any other
	    // nested message.
	    foreach(IMessage oItem in lstFriendLevelScoreRanking)
	    {
            nLen += Serializer.GetMessageLength(oItem);
	    }
	    nLen += Serializer.GetBooleanLength(isRankingChange);
	    nLen += Serializer.GetMessageLength(oPlayRanking);
	    nLen += Serializer.GetBooleanLength(isLevelOvertaking);
	    nLen += Serializer.GetMessageLength(oLevelOvertaking);
	    nLen += Serializer.GetMessageLength(oRankingRewardInfo);
	    nLen += Serializer.GetBooleanLength(isLastLevel);
	    nLen += Serializer.GetBooleanLength(isPerfectStage);
	    nLen += Serializer.GetUShortLength(nHeart);
	    nLen += Serializer.GetUShortLength(nRemainSec);
	    return nLen;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if(this.bSubMessageFlag==false)
		    stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUShort(stream, nPlayStage);
        Serializer.SaveUShort(stream, nPlayLevel);
        Serializer.SaveUInt(stream, nScore);
        Serializer.SaveByte(stream, nMedal);
        Serializer.SaveBoolean(stream, isComplete);
        Serializer.SaveBoolean(stream, doRestart);
        stream.Write(IPAddress.HostToNetworkOrder(lstFriendLevelScoreRanking.Count));
	    foreach(IMessage oItem in lstFriendLevelScoreRanking)
	    {
            Serializer.SaveMessage(stream, oItem);
	    }
        Serializer.SaveBoolean(stream, isRankingChange);
        // oPlayRanking is written even when isRankingChange is false, so the reader always expects
        // it. The same holds for oLevelOvertaking and isLevelOvertaking; neither flag makes its
        // object optional on the wire.
        Serializer.SaveMessage(stream, oPlayRanking);
        Serializer.SaveBoolean(stream, isLevelOvertaking);
        Serializer.SaveMessage(stream, oLevelOvertaking);
        Serializer.SaveMessage(stream, oRankingRewardInfo);
        Serializer.SaveBoolean(stream, isLastLevel);
        Serializer.SaveBoolean(stream, isPerfectStage);
        Serializer.SaveUShort(stream, nHeart);
        Serializer.SaveUShort(stream, nRemainSec);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if(this.bSubMessageFlag==false)
        {
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("RES_PlayLevelResult.Load() - Invalid message identifier");
		}
        // Nothing here branches on nErrCode, so the rest of the body is always parsed, whatever
        // its value.
        nErrCode = Serializer.LoadInt(stream);
        nPlayStage = Serializer.LoadUShort(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        nScore = Serializer.LoadUInt(stream);
        nMedal = Serializer.LoadByte(stream);
        isComplete = Serializer.LoadBoolean(stream);
        doRestart = Serializer.LoadBoolean(stream);
        // Cleared first, so a reused reply does not pile up rankings from earlier loads.
        lstFriendLevelScoreRanking.Clear();
        int _lstFriendLevelScoreRankingCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i=0; i<_lstFriendLevelScoreRankingCount;i++)
	    {
            // A new entry is created on each pass, so every list element is a separate object.
            FRIEND_LEVEL_SCORE_RANKINGINFO obj = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, obj);
            lstFriendLevelScoreRanking.Add(obj);
        }
        isRankingChange = Serializer.LoadBoolean(stream);
        // Loads into the existing oPlayRanking rather than creating a new one, so any reference
        // held to it sees the new values.
        Serializer.LoadMessage(stream, oPlayRanking);
        isLevelOvertaking = Serializer.LoadBoolean(stream);
        Serializer.LoadMessage(stream, oLevelOvertaking);
        Serializer.LoadMessage(stream, oRankingRewardInfo);
        isLastLevel = Serializer.LoadBoolean(stream);
        isPerfectStage = Serializer.LoadBoolean(stream);
        nHeart = Serializer.LoadUShort(stream);
        nRemainSec = Serializer.LoadUShort(stream);
    }
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
	    this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
	    return (bSubMessageFlag);
	}
}
