/*
 * Builds the response to island creation. It holds a result code, the island's identity and timing
 * fields, a medal map, each member's last activity level keyed by string, and a leaderboard of
 * rank entries. After an optional message-ID header, six scalars are followed by three counted
 * sections, each a four-byte big-endian count and then its entries. GetLength mirrors Save section
 * by section, and Load reads in the same order, so any field added or moved must be changed in all
 * three methods.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_TreasureIslandCreate : IMessage
{
	public	const	int	nMsgID	= 	61883978;

	bool	bSubMessageFlag;

	public	uint	resultCode=new uint();
	public	long	islandId=new long();
	public	uint	islandTypeId=new uint();
	public	uint	currentTotalPoint=new uint();
	public	ulong	expireTimeStamp=new ulong();
	public	uint	currentMemberCount=new uint();
	/// <summary>
	/// Entries go on the wire in the dictionary's enumeration order, as a key and then a value,
	/// each a uint.
	/// </summary>
	public	Dictionary<uint, uint>	medals	= new Dictionary<uint, uint>();
	/// <summary>
	/// Keys are encoded as UTF-8 strings through the serializer, both when measuring and when
	/// writing or reading.
	/// </summary>
	public	Dictionary<string, uint>	membersLastActivityLevelId	= new Dictionary<string, uint>();
	public	List<XDRTreasureIslandRankInfo>	leaderBoard = new List<XDRTreasureIslandRankInfo>();

	public	RES_TreasureIslandCreate()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_TreasureIslandCreate";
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


		// Each of the three collections adds four bytes for its count prefix, matching the Int32
		// written by stream.Write. An empty collection costs exactly those four bytes.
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
		// The count is written as a raw Int32 in network order rather than through the serializer.
		// This matches the raw ReadInt32 with NetworkToHostOrder in Load.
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
				throw new XDRException("RES_TreasureIslandCreate.Load() - Invalid message identifier");
		}
	
		resultCode	=	Serializer.LoadUInt(stream);	
		
		islandId	=	Serializer.LoadLong(stream);	
		
		islandTypeId	=	Serializer.LoadUInt(stream);	
		
		currentTotalPoint	=	Serializer.LoadUInt(stream);	
		
		expireTimeStamp	=	Serializer.LoadULong(stream);	
		
		currentMemberCount	=	Serializer.LoadUInt(stream);	

		medals.Clear();
		int	nDicSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0 ; i < nDicSize ; ++i)
		{
			uint	key = Serializer.LoadUInt(stream);
			uint	value = Serializer.LoadUInt(stream);
			// Dictionary.Add throws ArgumentException if the stream repeats a key. A payload with
			// duplicate medal keys therefore fails partway through, with the earlier fields
			// already overwritten.
			medals.Add(key, value);
		}

		membersLastActivityLevelId.Clear();
		nDicSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0 ; i < nDicSize ; ++i)
		{
			string	key = Serializer.LoadString(stream, "utf-8");
			uint	value = Serializer.LoadUInt(stream);
			membersLastActivityLevelId.Add(key, value);
		}

		leaderBoard.Clear();
		int	nArraySize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0 ; i < nArraySize ; ++i)
		{
			// A new rank-info object is created for each entry, so each leaderboard slot holds its
			// own decoded data.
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
