/*
 * Builds a request reporting a played level's outcome for an island: a completion flag, level,
 * score, medal and a nested in-game stats message. Fields are measured, written and read in one
 * fixed sequence after an optional message-ID header. The nested stats block comes last in all
 * three methods.
 */
using System.Net;
using System.IO;
using XDR;
using XDR.Translator;

public sealed class REQ_TreasureIslandLevelResult : IMessage
{
	public	const	int	nMsgID	= 	249627722;

	bool	bSubMessageFlag;

	public	long	islandId=new long();
	public	bool	isComplete=new bool();
	public	int	levelId=new int();
	public	int	score=new int();
	public	int	medal=new int();
	/// <summary>
	/// Created along with the message so that Load has an existing instance to pass to
	/// Serializer.LoadMessage. Load never reassigns this field.
	/// </summary>
	public	XDRInGameStat	inGameStat = new XDRInGameStat();

	public	REQ_TreasureIslandLevelResult()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_TreasureIslandLevelResult";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength(islandId );	
		
		nLength += Serializer.GetBooleanLength(isComplete );	
		
		nLength += Serializer.GetIntLength(levelId );	
		
		nLength += Serializer.GetIntLength(score );	
		
		nLength += Serializer.GetIntLength(medal );	
		
		// The nested message's length is left to the serializer, so it follows whatever fields the
		// stats type itself encodes.
		nLength += Serializer.GetMessageLength(inGameStat );	

		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
    		stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveLong(stream, islandId );		
		
		Serializer.SaveBoolean(stream, isComplete );		
		
		Serializer.SaveInt(stream, levelId );		
		
		Serializer.SaveInt(stream, score );		
		
		Serializer.SaveInt(stream, medal );		
		
		Serializer.SaveMessage(stream, inGameStat );		
	}
	
	public override void Load(BinaryReader stream)
    {
		if(!bSubMessageFlag) 
		{
			int	nMessageIdentifier = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if ( nMessageIdentifier != nMsgID )
				throw new XDRException("REQ_TreasureIslandLevelResult.Load() - Invalid message identifier");
		}
	
		// Reads follow Save's order exactly: a long, a bool, three ints, then the nested message.
		// Swapping levelId and score here would silently exchange their values, because both are
		// ints.
		islandId	=	Serializer.LoadLong(stream);	
		
		isComplete	=	Serializer.LoadBoolean(stream);	
		
		levelId	=	Serializer.LoadInt(stream);	
		
		score	=	Serializer.LoadInt(stream);	
		
		medal	=	Serializer.LoadInt(stream);	
		
		Serializer.LoadMessage(stream, inGameStat);	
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
