/*
 * Carries an error code and a list of MAILINFO messages as one XDR message. After the optional
 * big-endian message ID and the code, Save writes a big-endian 32-bit count and then each entry
 * through Serializer's message helpers. Load reads the count back and rebuilds the list in that
 * order.
 */
using System;
using System.Collections.Generic;

using XDR;
using XDR.Translator;

public sealed class RES_MailList : IMessage
{
	public const int nMsgID = 93793498;

    private bool bSubMessageFlag;

    public int nErrCode;
    public List<MAILINFO> listMailInfo = new List<MAILINFO>();	// size

	public RES_MailList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "RES_MailList";
    }

    public override int GetLength()
	{
		int nLength = 0;

		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetIntLength( nErrCode );
		// Four bytes for the element count, which Save writes directly as a 32-bit int rather than
		// through Serializer.
		nLength += 4;
		foreach( IMessage data in listMailInfo )
		{
			nLength += Serializer.GetMessageLength( data );
		}
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveInt( stream, nErrCode );

		// Array Size
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( listMailInfo.Count ) );

		foreach( var data in listMailInfo )
		{
			Serializer.SaveMessage( stream, data );
		}
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			if( nMsgID != RES_MailList.nMsgID )
	            throw new XDRException("RES_MailList.Load() - Invalid message identifier");
		}

		nErrCode = Serializer.LoadInt( stream );

		// Cleared first so that loading into a reused instance replaces the old entries instead of
		// appending to them.
		listMailInfo.Clear();
		// A zero or negative count leaves the list empty, because the loop body never runs.
		int nListMailInfoSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i = 0; i < nListMailInfoSize; ++i )
		{
			MAILINFO data = new MAILINFO();
			Serializer.LoadMessage( stream, data );
			listMailInfo.Add( data );
		}
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag )
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
