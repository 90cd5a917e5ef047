/*
 * Builds a response carrying a single integer result code after an optional big-endian message-ID
 * header.
 */
using System.Net;
using System.IO;
using XDR;
using XDR.Translator;

public sealed class RES_ExchangeTreasureCoin : IMessage
{
	public	const	int	nMsgID	= 	81567226;

	/// <summary>
	/// When set, GetLength, Save and Load all omit the ID header, so the payload is just the result
	/// code. Both ends must agree on this setting.
	/// </summary>
	bool	bSubMessageFlag;

	public	int	resultCode=new int();

	public	RES_ExchangeTreasureCoin()
	{
		bSubMessageFlag = false;
	}
		
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_ExchangeTreasureCoin";
	}

	public override int GetLength()
	{
		int	nLength = 0;
		if(!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetIntLength(resultCode );	
		

		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
    		stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveInt(stream, resultCode );		
	}
	
	public override void Load(BinaryReader stream)
    {
		if(!bSubMessageFlag) 
		{
			int	nMessageIdentifier = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			// A wrong ID throws XDRException before resultCode is read, so the field keeps its
			// prior value.
			if ( nMessageIdentifier != nMsgID )
				throw new XDRException("RES_ExchangeTreasureCoin.Load() - Invalid message identifier");
		}
	
		resultCode	=	Serializer.LoadInt(stream);	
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
