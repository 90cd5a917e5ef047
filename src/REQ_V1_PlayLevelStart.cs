/*
 * Serializes a level-start request holding a user number, a play level and a list of item codes,
 * with the same layout as REQ_V120_PlayLevelStart but its own message id. Save writes an optional
 * network-order id, nUserNo, nPlayLevel, a 4-byte big-endian count and the codes. Load reads that
 * back and rejects a foreign id, while GetLength adds up the same parts.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

// for new version of playLevelStart: usable stackble items
public sealed class REQ_V1_PlayLevelStart : XDR.IMessage
{
	public const int nMsgID = 83424778;
	// subMessage flag
	private bool SubMessageFlag;

	public long	nUserNo;
	public ushort 	nPlayLevel;
	// stackrable input list
	public List<ushort>  buyGameItemCodeList = new System.Collections.Generic.List<ushort>();

	public REQ_V1_PlayLevelStart()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V1_PlayLevelStart";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetLongLength( this.nUserNo );
		a += Serializer.GetUShortLength( this.nPlayLevel );
		// Counts the 4-byte Int32 that Save writes for the list size; an empty list still
		// contributes these 4 bytes.
		a += 4;
		foreach( ushort element in this.buyGameItemCodeList ){
			a += Serializer.GetUShortLength( element );
		}

		return a;
	}

	public override void Save(BinaryWriter stream)
	{
		if( !this.SubMessageFlag ){
			stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveLong( stream, this.nUserNo );
		Serializer.SaveUShort( stream, this.nPlayLevel );
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.buyGameItemCodeList.Count ));
		foreach( ushort element in this.buyGameItemCodeList ){
			Serializer.SaveUShort( stream, element );
		}
	}

	public override void Load(BinaryReader stream)
	{
		if( !this.SubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("REQ_V1_PlayLevelStart.Load() - Invalid message identifier");
		}
	
		this.nUserNo = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		this.buyGameItemCodeList.Clear();
		// Each loop pass reads one code and appends it. A count of zero or below reads no codes
		// and leaves the list empty after the Clear above.
		int nCountbuyGameItemCodeList = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0 ; i<nCountbuyGameItemCodeList ; ++i ){
			ushort temp;
			temp = Serializer.LoadUShort( stream ); this.buyGameItemCodeList.Add( temp );
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.SubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.SubMessageFlag;
	}
}
