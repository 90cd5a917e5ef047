/*
 * Builds a request carrying a sequence number and a private-island flag, written after an optional
 * big-endian message-ID header. GetLength, Save and Load walk the fields in the same order, so the
 * three must change together.
 */
using System.Net;
using System.IO;
using XDR;
using XDR.Translator;

public sealed class REQ_TreasureIslandCreate : IMessage
{
	public	const	int	nMsgID	= 	87994346;

	/// <summary>
	/// When true, GetLength, Save and Load all skip the ID header. The writer and the reader must
	/// hold the same setting, or every field shifts by the header's width.
	/// </summary>
	bool	bSubMessageFlag;

	public	uint	msgSeq=new uint();
	public	bool	isPrivateIsland=new bool();

	public	REQ_TreasureIslandCreate()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_TreasureIslandCreate";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetUIntLength(msgSeq );	
		
		nLength += Serializer.GetBooleanLength(isPrivateIsland );	

		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
    		stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveUInt(stream, msgSeq );		
		
		Serializer.SaveBoolean(stream, isPrivateIsland );		
	}
	
	public override void Load(BinaryReader stream)
    {
		if(!bSubMessageFlag) 
		{
			int	nMessageIdentifier = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			// A mismatch throws after the four ID bytes have been consumed, and the fields are
			// left unread.
			if ( nMessageIdentifier != nMsgID )
				throw new XDRException("REQ_TreasureIslandCreate.Load() - Invalid message identifier");
		}
	
		msgSeq	=	Serializer.LoadUInt(stream);	
		
		isPrivateIsland	=	Serializer.LoadBoolean(stream);	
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
