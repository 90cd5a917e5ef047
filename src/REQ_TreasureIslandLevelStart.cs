/*
 * Builds a request to start a level on an island, carrying the island ID, the level ID and a list
 * of equipped item IDs. The list is framed by a four-byte big-endian count ahead of its entries.
 * GetLength, Save and Load agree on that framing after an optional message-ID header.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class REQ_TreasureIslandLevelStart : IMessage
{
	public	const	int	nMsgID	= 	201911418;

	bool	bSubMessageFlag;

	public	long	islandId=new long();
	public	int	levelId=new int();
	public	List<int>	equippedItemIdList = new List<int>();

	public	REQ_TreasureIslandLevelStart()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_TreasureIslandLevelStart";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength(islandId );	
		
		nLength += Serializer.GetIntLength(levelId );	

		// These four bytes are the count prefix that Save writes with BinaryWriter.Write(int). For
		// example, with items {7, 9} the list adds 4, plus the serializer's int length for each of
		// the two entries.
		nLength += 4;
		foreach(int data in equippedItemIdList)
		{
			nLength += Serializer.GetIntLength(data);
		}
		

		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
    		stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveLong(stream, islandId );		
		
		Serializer.SaveInt(stream, levelId );		


		stream.Write(IPAddress.HostToNetworkOrder(equippedItemIdList.Count));
		foreach(int data in equippedItemIdList)		
		{
			Serializer.SaveInt(stream, data);
		}

	}
	
	public override void Load(BinaryReader stream)
    {
		if(!bSubMessageFlag) 
		{
			int	nMessageIdentifier = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if ( nMessageIdentifier != nMsgID )
				throw new XDRException("REQ_TreasureIslandLevelStart.Load() - Invalid message identifier");
		}
	
		islandId	=	Serializer.LoadLong(stream);	
		
		levelId	=	Serializer.LoadInt(stream);	

		// Clearing first means a reused instance holds only the decoded items. A zero or negative
		// count leaves the list empty, because the loop body never runs.
		equippedItemIdList.Clear();
		int	nArraySize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0 ; i < nArraySize ; ++i)
		{
			int data = Serializer.LoadInt(stream);
			equippedItemIdList.Add(data);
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
