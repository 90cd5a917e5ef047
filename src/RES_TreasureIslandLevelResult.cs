/*
 * Builds the response to a level-result report. It carries the outcome code, completion and
 * item-consumption flags, level, medal, score, points, the player's rank before and after, a
 * nested fixed reward and a leaderboard list. After an optional message-ID header, the scalars
 * come in a fixed sequence, then the nested reward message, then a count-prefixed list of rank
 * entries. The three methods must keep this order identical, since nothing on the wire names a
 * field.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_TreasureIslandLevelResult : IMessage
{
	public	const	int	nMsgID	= 	86595690;

	bool	bSubMessageFlag;

	/// <summary>
	/// resultCode is unsigned here, while the level-start response uses a signed int, so each is
	/// measured and encoded with its own serializer call.
	/// </summary>
	public	uint	resultCode=new uint();
	public	bool	isComplete=new bool();
	public	int	levelId=new int();
	/// <summary>
	/// medal comes before score on the wire, which is the reverse of the level-result request, so
	/// take care when copying code between the two.
	/// </summary>
	public	int	medal=new int();
	public	int	score=new int();
	public	bool	isItemConsumeOnLevelStart=new bool();
	public	int	gatherPoint=new int();
	public	int	clearAfterTotalPoint=new int();
	public	int	beforeMyRank=new int();
	public	int	afterMyRank=new int();
	public	XDRFixedReward	shareReward = new XDRFixedReward();
	public	List<XDRTreasureIslandRankInfo>	leaderBoard = new List<XDRTreasureIslandRankInfo>();

	public	RES_TreasureIslandLevelResult()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_TreasureIslandLevelResult";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetUIntLength(resultCode );	
		
		nLength += Serializer.GetBooleanLength(isComplete );	
		
		nLength += Serializer.GetIntLength(levelId );	
		
		nLength += Serializer.GetIntLength(medal );	
		
		nLength += Serializer.GetIntLength(score );	
		
		nLength += Serializer.GetBooleanLength(isItemConsumeOnLevelStart );	
		
		nLength += Serializer.GetIntLength(gatherPoint );	
		
		nLength += Serializer.GetIntLength(clearAfterTotalPoint );	
		
		nLength += Serializer.GetIntLength(beforeMyRank );	
		
		nLength += Serializer.GetIntLength(afterMyRank );	
		
		// The reward's length comes from the serializer's nested-message call and is counted
		// before the leaderboard's count prefix, mirroring Save.
		nLength += Serializer.GetMessageLength(shareReward );	

		nLength += 4;
		foreach(IMessage message in leaderBoard)
		{
			nLength += Serializer.GetMessageLength(message);
		}
		

		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
    		stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveUInt(stream, resultCode );		
		
		Serializer.SaveBoolean(stream, isComplete );		
		
		Serializer.SaveInt(stream, levelId );		
		
		Serializer.SaveInt(stream, medal );		
		
		Serializer.SaveInt(stream, score );		
		
		Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart );		
		
		Serializer.SaveInt(stream, gatherPoint );		
		
		Serializer.SaveInt(stream, clearAfterTotalPoint );		
		
		Serializer.SaveInt(stream, beforeMyRank );		
		
		Serializer.SaveInt(stream, afterMyRank );		
		
		Serializer.SaveMessage(stream, shareReward );		


		// The leaderboard count is written raw in network byte order. On a little-endian host with
		// three entries, the stream gets the bytes 0, 0, 0, 3, followed by the three encoded rank
		// entries.
		stream.Write(IPAddress.HostToNetworkOrder(leaderBoard.Count));
		foreach(IMessage message in leaderBoard)		
		{
			Serializer.SaveMessage(stream, message);
		}

	}
	
	public override void Load(BinaryReader stream)
    {
		if(!bSubMessageFlag) 
		{
			int	nMessageIdentifier = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if ( nMessageIdentifier != nMsgID )
				throw new XDRException("RES_TreasureIslandLevelResult.Load() - Invalid message identifier");
		}
	
		resultCode	=	Serializer.LoadUInt(stream);	
		
		isComplete	=	Serializer.LoadBoolean(stream);	
		
		levelId	=	Serializer.LoadInt(stream);	
		
		medal	=	Serializer.LoadInt(stream);	
		
		score	=	Serializer.LoadInt(stream);	
		
		isItemConsumeOnLevelStart	=	Serializer.LoadBoolean(stream);	
		
		gatherPoint	=	Serializer.LoadInt(stream);	
		
		clearAfterTotalPoint	=	Serializer.LoadInt(stream);	
		
		beforeMyRank	=	Serializer.LoadInt(stream);	
		
		afterMyRank	=	Serializer.LoadInt(stream);	
		
		// Load never reassigns shareReward. It passes the existing instance to
		// Serializer.LoadMessage, so references held elsewhere stay the same object.
		Serializer.LoadMessage(stream, shareReward);	

		leaderBoard.Clear();
		int	nArraySize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A zero or negative count skips the loop and leaves the leaderboard empty.
		for(int i = 0 ; i < nArraySize ; ++i)
		{
			XDRTreasureIslandRankInfo message = new XDRTreasureIslandRankInfo();
			Serializer.LoadMessage(stream, message);
			leaderBoard.Add(message);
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
