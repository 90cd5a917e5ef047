/*
 * Builds a request naming one island by its 64-bit ID, written after an optional big-endian
 * message-ID header. GetLength, Save and Load treat the header under the same sub-message
 * condition, so the computed length matches what Save writes.
 */
using System.Net;
using System.IO;
using XDR;
using XDR.Translator;

public sealed class REQ_TreasureIslandJoin : IMessage
{
	public	const	int	nMsgID	= 	104033626;

	bool	bSubMessageFlag;

	public	long	islandId=new long();

	public	REQ_TreasureIslandJoin()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_TreasureIslandJoin";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength(islandId );	

		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
    		stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveLong(stream, islandId );		
	}
	
	public override void Load(BinaryReader stream)
    {
		if(!bSubMessageFlag) 
		{
			int	nMessageIdentifier = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if ( nMessageIdentifier != nMsgID )
				throw new XDRException("REQ_TreasureIslandJoin.Load() - Invalid message identifier");
		}
	
		islandId	=	Serializer.LoadLong(stream);	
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
