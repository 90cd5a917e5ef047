/*
 * Serializes the play-level-start response: an error code, nTxId, play level, ruby count, the list
 * of item codes and a table of items keyed by ushort. Save writes an optional id header and the
 * scalars, then the list and the table, each as a 4-byte big-endian count followed by its entries.
 * Load reads that sequence back into cleared collections, and GetLength totals it.
 * RES_V120_PlayLevelStart uses the same layout with two extra trailing fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

// RES_V1_PlayLevelStart
public sealed class RES_V1_PlayLevelStart : XDR.IMessage
{
	public const int nMsgID = 117291514;
	// subMessage flag
	private bool	SubMessageFlag;

	public int	nErrCode;
	public long 	nTxId;
	public ushort 	nPlayLevel;
	public uint 	nRuby;
	// used StackrableItemCode list
	public List<ushort>  buyGameItemCodeList = new System.Collections.Generic.List<ushort>();
	// PlayLevel result with stackble item
	public Dictionary<ushort, USER_ITEM>		lstUserItem = new System.Collections.Generic.Dictionary<ushort, USER_ITEM>();

	public RES_V1_PlayLevelStart()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V1_PlayLevelStart";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetIntLength( this.nErrCode );
		a += Serializer.GetLongLength( this.nTxId );
		a += Serializer.GetUShortLength( this.nPlayLevel );
		a += Serializer.GetUIntLength( this.nRuby );
		// Four bytes for the list count, so an empty list contributes only these 4; the table
		// below adds its own 4-byte count the same way.
		a += 4;
		foreach( ushort element in this.buyGameItemCodeList ){
			a += Serializer.GetUShortLength( element );
		}
		a += 4;
		foreach( KeyValuePair<ushort, USER_ITEM> nKey in this.lstUserItem ){
			a += Serializer.GetUShortLength( nKey.Key );
			a += Serializer.GetMessageLength( (XDR.IMessage)nKey.Value );
		}

		return a;
	}

	public override void Save(BinaryWriter stream)
	{
		if( !this.SubMessageFlag ){
			stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, this.nErrCode );
		Serializer.SaveLong( stream, this.nTxId );
		Serializer.SaveUShort( stream, this.nPlayLevel );
		Serializer.SaveUInt( stream, this.nRuby );
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.buyGameItemCodeList.Count ));
		foreach( ushort element in this.buyGameItemCodeList ){
			Serializer.SaveUShort( stream, element );
		}
		// Dictionary entries are written key first, then the nested USER_ITEM through SaveMessage,
		// and Load depends on this key-then-value order.
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.lstUserItem.Count ));
		foreach( KeyValuePair<ushort, USER_ITEM> nKey in this.lstUserItem ){
			Serializer.SaveUShort( stream, nKey.Key );
			Serializer.SaveMessage( stream, nKey.Value );
		}
	}

	public override void Load(BinaryReader stream)
	{
		if( !this.SubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("RES_V1_PlayLevelStart.Load() - Invalid message identifier");
		}
	
		this.nErrCode = Serializer.LoadInt( stream );
		this.nTxId = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		this.nRuby = Serializer.LoadUInt( stream );
		// Clearing first means a reused instance holds only the codes from this stream; a count of
		// zero or below leaves the list empty.
		this.buyGameItemCodeList.Clear();
		int nCountbuyGameItemCodeList = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0 ; i<nCountbuyGameItemCodeList ; ++i ){
			ushort temp;
			temp = Serializer.LoadUShort( stream ); this.buyGameItemCodeList.Add( temp );
		}
		this.lstUserItem.Clear();
		int nCountlstUserItem = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0 ; i<nCountlstUserItem ; ++i ){
			ushort temp_Key;
			temp_Key = Serializer.LoadUShort( stream );
			// A fresh USER_ITEM for each entry keeps every table value a distinct object for
			// LoadMessage to fill.
			USER_ITEM temp_Value = new USER_ITEM();
			Serializer.LoadMessage( stream, temp_Value );
			// A duplicate key in the stream makes Dictionary.Add throw ArgumentException, leaving
			// the table partly filled.
			this.lstUserItem.Add( temp_Key, temp_Value );
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.SubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.SubMessageFlag;
	}
}
