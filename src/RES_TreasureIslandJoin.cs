/*
 * Builds the response to joining an island, with the same fields and wire layout as the create
 * response. These are a result code, island ID, type, total points, a 64-bit expiry stamp and
 * member count, then a medal map, a string-keyed map of members' last activity levels, and a
 * leaderboard. Each collection is framed by a four-byte big-endian count. Save, Load and GetLength
 * walk the fields in one order, and Load rejects a payload whose header carries a different
 * message ID.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_TreasureIslandJoin : IMessage
{
	public	const	int	nMsgID	= 	21040218;

	/// <summary>
	/// When set, the ID header is left out of the length, the output and the read. A payload
	/// written with one setting cannot be read with the other, because every field would shift by
	/// four bytes.
	/// </summary>
	bool	bSubMessageFlag;

	public	uint	resultCode=new uint();
	public	long	islandId=new long();
	public	uint	islandTypeId=new uint();
	public	uint	currentTotalPoint=new uint();
	public	ulong	expireTimeStamp=new ulong();
	public	uint	currentMemberCount=new uint();
	public	Dictionary<uint, uint>	medals	= new Dictionary<uint, uint>();
	public	Dictionary<string, uint>	membersLastActivityLevelId	= new Dictionary<string, uint>();
	public	List<XDRTreasureIslandRankInfo>	leaderBoard = new List<XDRTreasureIslandRankInfo>();

	public	RES_TreasureIslandJoin()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_TreasureIslandJoin";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetUIntLength(resultCode );	
		
		nLength += Serializer.GetLongLength(islandId );	
		
		nLength += Serializer.GetUIntLength(islandTypeId );	
		
		nLength += Serializer.GetUIntLength(currentTotalPoint );	
		
		nLength += Serializer.GetULongLength(expireTimeStamp );	
		
		nLength += Serializer.GetUIntLength(currentMemberCount );	


		// For example, with two medals, one member and an empty leaderboard, the collection
		// sections add 4 plus two key-and-value lengths, then 4 plus that member's string and uint
		// lengths, then a bare 4 for the leaderboard count.
		nLength += 4;
		foreach(KeyValuePair<uint, uint> kvp in medals)
		{
			nLength += Serializer.GetUIntLength(kvp.Key);
			nLength += Serializer.GetUIntLength(kvp.Value);
		}

		nLength += 4;
		foreach(KeyValuePair<string, uint> kvp in membersLastActivityLevelId)
		{
			nLength += Serializer.GetStringLength(kvp.Key, "utf-8");
			nLength += Serializer.GetUIntLength(kvp.Value);
		}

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
		Serializer.SaveLong(stream, islandId );		
		Serializer.SaveUInt(stream, islandTypeId );		
		Serializer.SaveUInt(stream, currentTotalPoint );		
		Serializer.SaveULong(stream, expireTimeStamp );		
		Serializer.SaveUInt(stream, currentMemberCount );
		stream.Write(IPAddress.HostToNetworkOrder(medals.Count));		

		foreach(KeyValuePair<uint, uint> kvp in medals)
		{
			Serializer.SaveUInt(stream, kvp.Key);
			Serializer.SaveUInt(stream, kvp.Value);
		}
		stream.Write(IPAddress.HostToNetworkOrder(membersLastActivityLevelId.Count));		

		foreach(KeyValuePair<string, uint> kvp in membersLastActivityLevelId)
		{
			Serializer.SaveString(stream, kvp.Key, "utf-8");
			Serializer.SaveUInt(stream, kvp.Value);
		}
		// Leaderboard entries are passed to Serializer.SaveMessage as IMessage values, in list
		// order. Load rebuilds them in that same order.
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
				throw new XDRException("RES_TreasureIslandJoin.Load() - Invalid message identifier");
		}
	
		resultCode	=	Serializer.LoadUInt(stream);	
		
		islandId	=	Serializer.LoadLong(stream);	
		
		islandTypeId	=	Serializer.LoadUInt(stream);	
		
		currentTotalPoint	=	Serializer.LoadUInt(stream);	
		
		expireTimeStamp	=	Serializer.LoadULong(stream);	
		
		currentMemberCount	=	Serializer.LoadUInt(stream);	

		// Each collection is cleared before it is refilled, so decoding into a reused instance
		// replaces its contents rather than appending. The clear happens before the count is read,
		// so a failed read leaves the collection empty.
		medals.Clear();
		int	nDicSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0 ; i < nDicSize ; ++i)
		{
			uint	key = Serializer.LoadUInt(stream);
			uint	value = Serializer.LoadUInt(stream);
			medals.Add(key, value);
		}

		membersLastActivityLevelId.Clear();
		nDicSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// The count variable is reused for the second map, but its value comes from a new read,
		// not from the medal count.
		for(int i = 0 ; i < nDicSize ; ++i)
		{
			string	key = Serializer.LoadString(stream, "utf-8");
			uint	value = Serializer.LoadUInt(stream);
			// A duplicated member key in the stream makes Dictionary.Add throw, which ends the
			// load partway through.
			membersLastActivityLevelId.Add(key, value);
		}

		leaderBoard.Clear();
		int	nArraySize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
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
