/*
 * Builds the response to a level-start request, returning a signed result code, a 64-bit txId, the
 * level, the turn count and the equipped item IDs. Fields follow an optional big-endian message-ID
 * header. The item list is framed by a four-byte count, which tells Load how many ints to read.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_TreasureIslandLevelStart : IMessage
{
	public	const	int	nMsgID	= 	226050522;

	bool	bSubMessageFlag;

	public	int	resultCode=new int();
	public	long	txId=new long();
	public	int	levelId=new int();
	public	int	turnCount=new int(); //남은 턴 수
	public	List<int>	equippedItemIdList = new List<int>();

	public	RES_TreasureIslandLevelStart()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_TreasureIslandLevelStart";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetIntLength(resultCode );	
		
		nLength += Serializer.GetLongLength(txId );	
		
		nLength += Serializer.GetIntLength(levelId );	
		
		nLength += Serializer.GetIntLength(turnCount );	

		// This adds four bytes for the Int32 count prefix plus each item's int length. An empty
		// list contributes only the four.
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

		Serializer.SaveInt(stream, resultCode );		
		
		Serializer.SaveLong(stream, txId );		
		
		Serializer.SaveInt(stream, levelId );		
		
		Serializer.SaveInt(stream, turnCount );		


		// The count is taken from the list at write time. If the list changes between GetLength
		// and Save, the computed length and the bytes written will disagree.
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
				throw new XDRException("RES_TreasureIslandLevelStart.Load() - Invalid message identifier");
		}
	
		resultCode	=	Serializer.LoadInt(stream);	
		
		txId	=	Serializer.LoadLong(stream);	
		
		levelId	=	Serializer.LoadInt(stream);	
		
		turnCount	=	Serializer.LoadInt(stream);	

		// The list is cleared before reading, so a reused response holds only the items from this
		// payload.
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
