/*
 * Serializes a play-level-start request holding a user number, a play level and a list of item
 * codes. Save writes an optional network-order id header, nUserNo, nPlayLevel, then a 4-byte
 * big-endian count followed by that many codes. Load reads the same layout back, and GetLength
 * sums the same pieces, so all three must change together. SubMessageFlag, set through
 * SetSubMessageFlag, drops the header from all three.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

// for new version of playLevelStart
public sealed class REQ_V120_PlayLevelStart : XDR.IMessage
{
	public const int nMsgID = 150985818;
	// subMessage flag
	private bool SubMessageFlag;

	public long	nUserNo;
	public ushort 	nPlayLevel;
	// 구매 요청 아이템 itemCodeList
	public List<ushort>  buyGameItemCodeList = new System.Collections.Generic.List<ushort>();

	public REQ_V120_PlayLevelStart()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V120_PlayLevelStart";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetLongLength( this.nUserNo );
		a += Serializer.GetUShortLength( this.nPlayLevel );
		// Four bytes for the count, which Save writes as a plain Int32; for a list of 3 codes the
		// list part is 4 plus three ushort lengths.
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
			if( msgid != nMsgID ) throw new XDR.XDRException("REQ_V120_PlayLevelStart.Load() - Invalid message identifier");
		}
	
		this.nUserNo = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		// The list is cleared first, so reusing an instance for a second Load replaces the codes
		// instead of appending to them; a count of zero or below leaves it empty.
		this.buyGameItemCodeList.Clear();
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
