/*
 * Serializes a heart-and-item charge request: user number, nTxId, play level and a list of item
 * codes. The wire order is an optional id header, nUserNo, nTxId, nPlayLevel, then a 4-byte
 * big-endian count and the codes. Save, Load and GetLength each follow this order and must be
 * edited together. It shares the list layout of REQ_V1_PlayLevelStart but adds nTxId between the
 * user number and the level.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

// for new version of playChargeHeart: heart + item
public sealed class REQ_V1_PlayChargeHeartAndItem : XDR.IMessage
{
	public const int nMsgID = 79691034;
	// subMessage flag
	private bool SubMessageFlag;

	public long	nUserNo;
	public long 	nTxId;
	public ushort 	nPlayLevel;
	// stackrable input list
	public List<ushort>  buyGameItemCodeList = new System.Collections.Generic.List<ushort>();

	public REQ_V1_PlayChargeHeartAndItem()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V1_PlayChargeHeartAndItem";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetLongLength( this.nUserNo );
		a += Serializer.GetLongLength( this.nTxId );
		a += Serializer.GetUShortLength( this.nPlayLevel );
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
		// nTxId must stay between nUserNo and nPlayLevel, matching the read order in Load;
		// swapping them would shift every later field.
		Serializer.SaveLong( stream, this.nTxId );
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
			if( msgid != nMsgID ) throw new XDR.XDRException("REQ_V1_PlayChargeHeartAndItem.Load() - Invalid message identifier");
		}
	
		this.nUserNo = Serializer.LoadLong( stream );
		this.nTxId = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		this.buyGameItemCodeList.Clear();
		// The count is converted from network order before use, and the Clear above makes a
		// repeated Load replace the list rather than extend it.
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
