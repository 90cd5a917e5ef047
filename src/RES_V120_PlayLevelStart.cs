/*
 * Serializes the play-level-start response: error code, nTxId, play level, ruby count, the item
 * code list, a keyed item table, then nTurn and nMaxCategory. It follows the RES_V1_PlayLevelStart
 * layout and appends the two uint fields after the table. Save writes each collection as a 4-byte
 * big-endian count plus its entries. Load reads the identical sequence and GetLength sums it, so
 * the three must be changed together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

// RES_V120_PlayLevelStart
public sealed class RES_V120_PlayLevelStart : XDR.IMessage
{
	public const int nMsgID = 90063642;
	// subMessage flag
	private bool	SubMessageFlag;

	public int	nErrCode;
	public long 	nTxId;
	public ushort 	nPlayLevel;
	public uint 	nRuby;
	// 사용한 StackrableItemCode
	public List<ushort>  buyGameItemCodeList = new System.Collections.Generic.List<ushort>();
	// PlayLevel에 따른 보상 스택형 아이템
	public Dictionary<ushort, USER_ITEM>		lstUserItem = new System.Collections.Generic.Dictionary<ushort, USER_ITEM>();
	/// <summary>
	/// nTurn and nMaxCategory sit after both collections on the wire, so Load can read them only
	/// once the list and the table are fully consumed.
	/// </summary>
	public uint 	nTurn;
	public uint 	nMaxCategory;

	public RES_V120_PlayLevelStart()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V120_PlayLevelStart";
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
		a += 4;
		foreach( ushort element in this.buyGameItemCodeList ){
			a += Serializer.GetUShortLength( element );
		}
		// For example, with 2 codes and 1 table entry, the collections add 4 + two code lengths +
		// 4 + one key length + one nested message length.
		a += 4;
		foreach( KeyValuePair<ushort, USER_ITEM> nKey in this.lstUserItem ){
			a += Serializer.GetUShortLength( nKey.Key );
			a += Serializer.GetMessageLength( (XDR.IMessage)nKey.Value );
		}
		a += Serializer.GetUIntLength( this.nTurn );
		a += Serializer.GetUIntLength( this.nMaxCategory );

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
		// Entries go out in dictionary enumeration order. Load pairs each value with the key read
		// just before it, so the order across entries carries no meaning.
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.lstUserItem.Count ));
		foreach( KeyValuePair<ushort, USER_ITEM> nKey in this.lstUserItem ){
			Serializer.SaveUShort( stream, nKey.Key );
			Serializer.SaveMessage( stream, nKey.Value );
		}
		Serializer.SaveUInt( stream, this.nTurn );
		Serializer.SaveUInt( stream, this.nMaxCategory );
	}

	public override void Load(BinaryReader stream)
	{
		if( !this.SubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("RES_V120_PlayLevelStart.Load() - Invalid message identifier");
		}
	
		this.nErrCode = Serializer.LoadInt( stream );
		this.nTxId = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		this.nRuby = Serializer.LoadUInt( stream );
		// Both collections are cleared before reading, so a reused instance ends up with only the
		// stream's contents.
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
			USER_ITEM temp_Value = new USER_ITEM();
			Serializer.LoadMessage( stream, temp_Value );
			// A key repeated in the stream makes Dictionary.Add throw ArgumentException, and nTurn
			// and nMaxCategory are then left unread.
			this.lstUserItem.Add( temp_Key, temp_Value );
		}
		this.nTurn = Serializer.LoadUInt( stream );
		this.nMaxCategory = Serializer.LoadUInt( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.SubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.SubMessageFlag;
	}
}
