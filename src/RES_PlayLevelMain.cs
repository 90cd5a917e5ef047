/*
 * Serializes the response for the level main screen: an error code, play level, heart count,
 * remaining seconds, a keyed item table, a goods list and a friend ranking list. Save writes an
 * optional id header and the four scalars, then each collection as a 4-byte big-endian count
 * followed by its entries. Nested entries go through Serializer.SaveMessage, and Load rebuilds
 * them as fresh instances. GetLength mirrors Save piece for piece, so any field change must be
 * made in all three methods.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

// 게임시작 화면 정보
public sealed class RES_PlayLevelMain : XDR.IMessage
{
	public const int nMsgID = 204345034;
	// subMessage flag
	private bool	SubMessageFlag;

	public int	nErrCode;
	public ushort 	nPlayLevel;
	public ushort 	nHeart;
	public ushort 	nRemainSec;
	// 타입별 아이템 리스트
	public Dictionary<ushort, USER_ITEM>		lstUserItem = new System.Collections.Generic.Dictionary<ushort, USER_ITEM>();
	public List<GAMEGOODS>		lstInGameGoods = new System.Collections.Generic.List<GAMEGOODS>();
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO>		lstFriendLevelScoreRanking = new System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO>();

	public RES_PlayLevelMain()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_PlayLevelMain";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetIntLength( this.nErrCode );
		a += Serializer.GetUShortLength( this.nPlayLevel );
		a += Serializer.GetUShortLength( this.nHeart );
		a += Serializer.GetUShortLength( this.nRemainSec );
		// Four bytes for the item table count. For two entries, the table part is 4 + 2 × key
		// length + both nested message lengths.
		a += 4;
		foreach( KeyValuePair<ushort, USER_ITEM> nKey in this.lstUserItem ){
			a += Serializer.GetUShortLength( nKey.Key );
			a += Serializer.GetMessageLength( (XDR.IMessage)nKey.Value );
		}
		a += 4;
		foreach( XDR.IMessage element in this.lstInGameGoods ){
			a += Serializer.GetMessageLength( element );
		}
		a += 4;
		foreach( XDR.IMessage element in this.lstFriendLevelScoreRanking ){
			a += Serializer.GetMessageLength( element );
		}

		return a;
	}

	public override void Save(BinaryWriter stream)
	{
		if( !this.SubMessageFlag ){
			stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, this.nErrCode );
		Serializer.SaveUShort( stream, this.nPlayLevel );
		Serializer.SaveUShort( stream, this.nHeart );
		Serializer.SaveUShort( stream, this.nRemainSec );
		// Entries are written in the dictionary's enumeration order. Load does not need to match
		// that order, because it keys each value by the key read just before it.
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.lstUserItem.Count ));
		foreach( KeyValuePair<ushort, USER_ITEM> nKey in this.lstUserItem ){
			Serializer.SaveUShort( stream, nKey.Key );
			Serializer.SaveMessage( stream, nKey.Value );
		}
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.lstInGameGoods.Count ));
		foreach( XDR.IMessage element in this.lstInGameGoods ){
			Serializer.SaveMessage( stream, element );
		}
		stream.Write( System.Net.IPAddress.HostToNetworkOrder( this.lstFriendLevelScoreRanking.Count ));
		foreach( XDR.IMessage element in this.lstFriendLevelScoreRanking ){
			Serializer.SaveMessage( stream, element );
		}
	}

	public override void Load(BinaryReader stream)
	{
		if( !this.SubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("RES_PlayLevelMain.Load() - Invalid message identifier");
		}
	
		this.nErrCode = Serializer.LoadInt( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		this.nHeart = Serializer.LoadUShort( stream );
		this.nRemainSec = Serializer.LoadUShort( stream );
		// Each collection is cleared before its count is read, so loading into a used instance
		// replaces the earlier contents.
		this.lstUserItem.Clear();
		int nCountlstUserItem = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0 ; i<nCountlstUserItem ; ++i ){
			ushort temp_Key;
			temp_Key = Serializer.LoadUShort( stream );
			USER_ITEM temp_Value = new USER_ITEM();
			Serializer.LoadMessage( stream, temp_Value );
			// Dictionary.Add throws ArgumentException if the stream carries the same key twice,
			// which ends the Load before the later collections are read.
			this.lstUserItem.Add( temp_Key, temp_Value );
		}
		this.lstInGameGoods.Clear();
		int nCountlstInGameGoods = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0 ; i<nCountlstInGameGoods ; ++i ){
			// A new GAMEGOODS is made for each entry, so each list slot holds its own object;
			// LoadMessage fills it from the stream.
			GAMEGOODS element = new GAMEGOODS();
			Serializer.LoadMessage( stream, element );
			this.lstInGameGoods.Add( element );
		}
		this.lstFriendLevelScoreRanking.Clear();
		int nCountlstFriendLevelScoreRanking = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		// The ranking list is read last, matching its position after the goods list in Save.
		for( int i=0 ; i<nCountlstFriendLevelScoreRanking ; ++i ){
			FRIEND_LEVEL_SCORE_RANKINGINFO element = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Serializer.LoadMessage( stream, element );
			this.lstFriendLevelScoreRanking.Add( element );
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.SubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.SubMessageFlag;
	}
}
