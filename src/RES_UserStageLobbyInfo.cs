/*
 * Serializes the server's lobby-info reply: current stage, current level, last unlocked stage, a
 * count-prefixed map of per-level play records keyed by ushort, and a nested money-info message at
 * the end. GetLength, Save and Load walk these fields in the same order, and the sub-message flag
 * governs the optional identifier header. The money-info object lives as long as the instance and
 * is filled in place by Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class RES_UserStageLobbyInfo : XDR.IMessage
{
  public const int nMsgID = 210964058;

  private bool bSubMessageFlag = false;

  public ushort nCurrentStage;
  public ushort nCurrentLevel;
  public ushort nLastUnlockStage;
  public Dictionary<ushort,LEVEL_PLAYINFO> levelPlayInfo=new Dictionary<ushort,LEVEL_PLAYINFO>();
  public USER_MONEYINFO oUserMoneyInfo=new USER_MONEYINFO();
  public RES_UserStageLobbyInfo()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_UserStageLobbyInfo";
	}
	public override int GetLength()
    {
        int nLen = 0;
        if(this.bSubMessageFlag==false)
    	    nLen += Serializer.GetIntLength(nMsgID);
	    nLen += Serializer.GetUShortLength(nCurrentStage);
	    nLen += Serializer.GetUShortLength(nCurrentLevel);
	    nLen += Serializer.GetUShortLength(nLastUnlockStage);
	    // Four bytes for the map count. Each entry then adds its ushort key and the nested
	    // record's length, and oUserMoneyInfo comes after the whole map.
	    nLen += 4;
	    foreach(KeyValuePair<ushort,LEVEL_PLAYINFO> oItem in levelPlayInfo)
	    {
	        nLen += Serializer.GetUShortLength(oItem.Key);
            nLen += Serializer.GetMessageLength(oItem.Value);
	    }
	    nLen += Serializer.GetMessageLength(oUserMoneyInfo);
	    return nLen;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if(this.bSubMessageFlag==false)
		    stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveUShort(stream, nCurrentStage);
        Serializer.SaveUShort(stream, nCurrentLevel);
        Serializer.SaveUShort(stream, nLastUnlockStage);
        // The count is written in network byte order; Load reads it back with NetworkToHostOrder
        // before looping.
        stream.Write(IPAddress.HostToNetworkOrder(levelPlayInfo.Count));
	    foreach(KeyValuePair<ushort,LEVEL_PLAYINFO> oItem in levelPlayInfo)
	    {
            Serializer.SaveUShort(stream, oItem.Key);
            Serializer.SaveMessage(stream, oItem.Value);
            
	    }
        // Written after the map, so a reader must read every map entry before reaching it.
        Serializer.SaveMessage(stream, oUserMoneyInfo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if(this.bSubMessageFlag==false)
        {
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("RES_UserStageLobbyInfo.Load() - Invalid message identifier");
		}
        nCurrentStage = Serializer.LoadUShort(stream);
        nCurrentLevel = Serializer.LoadUShort(stream);
        nLastUnlockStage = Serializer.LoadUShort(stream);
        // Cleared so a reused instance does not keep levels from a previous load.
        levelPlayInfo.Clear();
        int _levelPlayInfoCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i=0; i<_levelPlayInfoCount;i++)
	    {
            ushort key = Serializer.LoadUShort(stream);
            LEVEL_PLAYINFO obj = new LEVEL_PLAYINFO();
            Serializer.LoadMessage(stream, obj);
            // A repeated key in the stream makes Dictionary.Add throw, leaving oUserMoneyInfo
            // unread.
            levelPlayInfo.Add(key,obj );
        }
        // Fills the existing oUserMoneyInfo rather than replacing it.
        Serializer.LoadMessage(stream, oUserMoneyInfo);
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
