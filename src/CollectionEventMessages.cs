/*
 * Defines binary message types for a collect event: group and event-type bytes, result codes,
 * nested group lists and id-to-count maps. Each type implements XDR.IMessage the same way.
 * GetLength adds up the sizes of exactly what Save writes, Save writes the fields in a fixed
 * order, and Load reads them back in that same order. Unless SetSubMessageFlag(true) was called,
 * every message starts with its own 4-byte nMsgID in network byte order, and Load rejects a
 * mismatch with XDRException. Collections go out as a 4-byte count followed by their elements, and
 * Load clears them before refilling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;

// 수집 이벤트 정보 요청.
// 2015-06-19
public sealed class REQ_V260_CollectEventUserInfo : XDR.IMessage
{
	/// <summary>
	/// Written first on the wire and compared in Load. It has to differ from every other message's
	/// id and match the peer's value, or Load on either side throws.
	/// </summary>
	public const int nMsgID = 144999354;
	/// <summary>
	/// Decides whether the leading identifier is part of the message. GetLength, Save and Load all
	/// test it, so set it before calling any of them; if it changes in between, the length and the
	/// bytes read are off by the identifier's size.
	/// </summary>
	bool bSubMessageFlag = false;

	//[optional/between 1 and 5] 요청 그룹 식별자. 값이 없으면 전체 그룹(보류)
	public byte groupId;

	public REQ_V260_CollectEventUserInfo() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "REQ_V260_CollectEventUserInfo";
	}

	/// <summary>
	/// Mirrors Save field by field under the same flag test. A field added to Save but not here
	/// makes any buffer sized from this value too small.
	/// </summary>
	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetByteLength( groupId );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			// HostToNetworkOrder swaps the bytes on a little-endian host, so the little-endian
			// BinaryWriter emits the id most significant byte first.
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveByte( stream, groupId );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			// A different leading id means the stream holds another message type or is misaligned.
			// Throwing here stops the method before any field is overwritten.
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "REQ_V260_CollectEventUserInfo.Load() - Invalid message identifier" );
			}
		}

		// Although described as optional, this byte is always present on the wire. An absent group
		// can only be expressed by the value it holds.
		groupId = Serializer.LoadByte( stream );
	}

	/// <summary>
	/// Controls framing for all three serialization methods at once. With true, the message can be
	/// embedded inside another message's stream without its own id.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 수집 이벤트 정보 응답.
public sealed class RES_V260_CollectEventUserInfo : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. Only this value distinguishes this response from others on the
	/// wire.
	/// </summary>
	public const int nMsgID = 45864490;
	bool bSubMessageFlag = false;

	public int resultCode;
	/// <summary>
	/// Each element is a nested message. Load replaces the whole contents, so entries added before
	/// Load are lost.
	/// </summary>
	public List<XDRCollectEventUserInfoGroup> listGroup = new List<XDRCollectEventUserInfoGroup>();

	public RES_V260_CollectEventUserInfo() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V260_CollectEventUserInfo";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetIntLength( resultCode );

		// Four bytes for the element count that Save writes with stream.Write(int). An empty list
		// still costs these 4 bytes.
		nLength += 4;
		XDR.IMessage _listGroup;
		// Each group's size comes from Serializer.GetMessageLength. The assignment to an
		// XDR.IMessage variable only widens the type for that call.
		foreach(XDRCollectEventUserInfoGroup _loop_listGroup in listGroup) {
			_listGroup = _loop_listGroup;
			nLength += Serializer.GetMessageLength( _listGroup );
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveInt( stream, resultCode );

		// The count precedes the groups so Load knows how many to read. For example, 3 groups on a
		// little-endian host are written as bytes 00 00 00 03.
		stream.Write( IPAddress.HostToNetworkOrder( listGroup.Count ) );
		XDR.IMessage _listGroup_;
		foreach(XDRCollectEventUserInfoGroup _outListGroup_ in listGroup) {
			_listGroup_ = _outListGroup_;
			Serializer.SaveMessage( stream, _listGroup_ );
		}
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V260_CollectEventUserInfo.Load() - Invalid message identifier" );
			}
		}

		resultCode = Serializer.LoadInt( stream );

		// Clearing first lets one instance be reused for several Loads without keeping groups from
		// an earlier message.
		listGroup.Clear();
		// A zero or negative count leaves the list empty because the loop body never runs.
		int nCntlistGroup = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntlistGroup; i++ ) {
			// A new instance per element keeps list entries independent of each other.
			XDRCollectEventUserInfoGroup _listGroup = new XDRCollectEventUserInfoGroup();
			Serializer.LoadMessage( stream, _listGroup );
			listGroup.Add( _listGroup);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 조각모음 수집 진행업데이트 공지 처리
// 2015-07-30
// 조각모음 종류 추가
public sealed class RES_V260_NotifyCollectEventPieceGather : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. The body is a group byte, a completion flag and one nested
	/// message, in that order.
	/// </summary>
	public const int nMsgID = 93064106;
	bool bSubMessageFlag = false;

	// [ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입
	//[optional] 즉시 업데이트된것만 내려옴
	public byte groupId;

	// [optional] true일때만 내려옴, 이 그룹ID에 해당하는 조각모음 이벤트 완료
	public bool complete;

	// 이벤트 그룹 ID별 조각Object 정보리스트.
	//[optional] 즉시 업데이트된것만 내려옴
	public XDRCollectEventPieceInfo pieceInfo = new XDRCollectEventPieceInfo();

	public RES_V260_NotifyCollectEventPieceGather() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V260_NotifyCollectEventPieceGather";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		// Save writes groupId, complete and pieceInfo unconditionally, so each always contributes
		// to the length, whatever the optional notes say.
		nLength += Serializer.GetByteLength( groupId );

		nLength += Serializer.GetBooleanLength( complete );

		// pieceInfo is created with the object, so its length is always counted and the nested
		// message is always part of the body.
		nLength += Serializer.GetMessageLength( pieceInfo );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveByte( stream, groupId );

		// A false value still takes its slot. The flag is written on every Save, not only when a
		// group completes.
		Serializer.SaveBoolean( stream, complete );

		Serializer.SaveMessage( stream, pieceInfo );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V260_NotifyCollectEventPieceGather.Load() - Invalid message identifier" );
			}
		}

		groupId = Serializer.LoadByte( stream );

		complete = Serializer.LoadBoolean( stream );

		// Loads into the existing pieceInfo object instead of allocating a new one, so code
		// holding that reference sees the new contents.
		Serializer.LoadMessage( stream, pieceInfo );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 수집 이벤트 보상 받기 요청.
public sealed class REQ_V260_CollectEventReceiveItem : XDR.IMessage
{
	/// <summary>
	/// Same byte layout as the V260 user-info request, an id then a single group byte. Only nMsgID
	/// tells the two apart on the wire.
	/// </summary>
	public const int nMsgID = 23714602;
	bool bSubMessageFlag = false;

	public byte groupId;

	public REQ_V260_CollectEventReceiveItem() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "REQ_V260_CollectEventReceiveItem";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetByteLength( groupId );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		// The group byte is the entire body after the identifier.
		Serializer.SaveByte( stream, groupId );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "REQ_V260_CollectEventReceiveItem.Load() - Invalid message identifier" );
			}
		}

		groupId = Serializer.LoadByte( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 수집 이벤트 보상받기 응답.
public sealed class RES_V260_CollectEventReceiveItem : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. The body is a result code and a group byte, followed by two
	/// id-to-count maps.
	/// </summary>
	public const int nMsgID = 203665450;
	bool bSubMessageFlag = false;

	public int resultCode;

	// [ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입
	public byte groupId;

	// Object data
	public Dictionary<ushort, ushort> minimonIdAndCount = new Dictionary<ushort, ushort>();

	// Item data
	public Dictionary<ushort, ushort> itemIdAndCount = new Dictionary<ushort, ushort>();

	public RES_V260_CollectEventReceiveItem() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V260_CollectEventReceiveItem";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetIntLength( resultCode );

		nLength += Serializer.GetByteLength( groupId );

		// Each map costs a 4-byte count plus one key and one value per entry. Two minimon entries,
		// for example, add 4 + 2 × (key length + value length).
		nLength += 4;
		foreach(KeyValuePair<ushort, ushort> _minimonIdAndCount in minimonIdAndCount) {
			nLength += Serializer.GetUShortLength( _minimonIdAndCount.Key );
			nLength += Serializer.GetUShortLength( _minimonIdAndCount.Value );
		}

		nLength += 4;
		foreach(KeyValuePair<ushort, ushort> _itemIdAndCount in itemIdAndCount) {
			nLength += Serializer.GetUShortLength( _itemIdAndCount.Key );
			nLength += Serializer.GetUShortLength( _itemIdAndCount.Value );
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveInt( stream, resultCode );

		Serializer.SaveByte( stream, groupId );

		// Entries go out in the dictionary's enumeration order. Load rebuilds a dictionary, so
		// their order carries no meaning, only the key-value pairing.
		stream.Write( IPAddress.HostToNetworkOrder( minimonIdAndCount.Count ) );
		foreach(KeyValuePair<ushort, ushort> _minimonIdAndCount in minimonIdAndCount) {
			Serializer.SaveUShort( stream, _minimonIdAndCount.Key );
			Serializer.SaveUShort( stream, _minimonIdAndCount.Value );
		}

		// The item map follows the minimon map directly. Load must read them in this same order or
		// the counts and ids are read from the wrong bytes.
		stream.Write( IPAddress.HostToNetworkOrder( itemIdAndCount.Count ) );
		foreach(KeyValuePair<ushort, ushort> _itemIdAndCount in itemIdAndCount) {
			Serializer.SaveUShort( stream, _itemIdAndCount.Key );
			Serializer.SaveUShort( stream, _itemIdAndCount.Value );
		}
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V260_CollectEventReceiveItem.Load() - Invalid message identifier" );
			}
		}

		resultCode = Serializer.LoadInt( stream );

		groupId = Serializer.LoadByte( stream );

		// Clearing before refilling keeps entries from a previous Load from mixing with the new
		// ones.
		minimonIdAndCount.Clear();
		int nCntminimonIdAndCount = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntminimonIdAndCount; i++ ) {
			ushort _key = Serializer.LoadUShort( stream );
			ushort _value = Serializer.LoadUShort( stream );
			// Dictionary.Add throws ArgumentException if a key appears twice in the stream. That
			// ends Load with the minimon map partly filled and the item map not yet read.
			minimonIdAndCount.Add( _key, _value );
		}

		itemIdAndCount.Clear();
		int nCntitemIdAndCount = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntitemIdAndCount; i++ ) {
			ushort _key = Serializer.LoadUShort( stream );
			ushort _value = Serializer.LoadUShort( stream );
			itemIdAndCount.Add( _key, _value );
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}


// 수집 이벤트 정보 요청. eventType 추가
// 2015-08-03
public sealed class REQ_V270_CollectEventUserInfo : XDR.IMessage
{
	/// <summary>
	/// Like the V260 request, but eventType precedes groupId, so two bytes follow the id instead of
	/// one.
	/// </summary>
	public const int nMsgID = 18215130;
	bool bSubMessageFlag = false;

	//[ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입
	public byte eventType;

	//[optional/between 1 and 5] 요청 그룹 식별자. 값이 없으면 전체 그룹(보류)
	public byte groupId;

	public REQ_V270_CollectEventUserInfo() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "REQ_V270_CollectEventUserInfo";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		// eventType must be counted and written before groupId. Swapping them in any one method
		// makes a peer read each byte as the other field.
		nLength += Serializer.GetByteLength( eventType );

		nLength += Serializer.GetByteLength( groupId );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveByte( stream, eventType );

		Serializer.SaveByte( stream, groupId );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "REQ_V270_CollectEventUserInfo.Load() - Invalid message identifier" );
			}
		}

		eventType = Serializer.LoadByte( stream );

		groupId = Serializer.LoadByte( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 수집 이벤트 정보 응답. eventType 추가.
// 2015-08-03
public sealed class RES_V270_CollectEventUserInfo : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. The body is a result code, an event-type byte and a list of
	/// nested group messages.
	/// </summary>
	public const int nMsgID = 109414314;
	bool bSubMessageFlag = false;

	public int resultCode;

	//[optional] [ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입, 즐겨찾기의 경우 빠짐
	public byte eventType;

	/// <summary>
	/// Element type differs from the V260 response, so each group is decoded by
	/// XDRCollectEventUserInfoObjectGroup's own layout.
	/// </summary>
	public List<XDRCollectEventUserInfoObjectGroup> listGroup = new List<XDRCollectEventUserInfoObjectGroup>();

	public RES_V270_CollectEventUserInfo() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V270_CollectEventUserInfo";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetIntLength( resultCode );

		// eventType is always written, even where it is described as left out. A reader must
		// always consume this byte before the group count.
		nLength += Serializer.GetByteLength( eventType );

		nLength += 4;
		XDR.IMessage _listGroup;
		foreach(XDRCollectEventUserInfoObjectGroup _loop_listGroup in listGroup) {
			_listGroup = _loop_listGroup;
			nLength += Serializer.GetMessageLength( _listGroup );
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveInt( stream, resultCode );

		Serializer.SaveByte( stream, eventType );

		stream.Write( IPAddress.HostToNetworkOrder( listGroup.Count ) );
		XDR.IMessage _listGroup_;
		foreach(XDRCollectEventUserInfoObjectGroup _outListGroup_ in listGroup) {
			_listGroup_ = _outListGroup_;
			Serializer.SaveMessage( stream, _listGroup_ );
		}
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V270_CollectEventUserInfo.Load() - Invalid message identifier" );
			}
		}

		resultCode = Serializer.LoadInt( stream );

		eventType = Serializer.LoadByte( stream );

		// Cleared so a reused instance holds only the groups from this stream. A non-positive
		// count leaves it empty.
		listGroup.Clear();
		int nCntlistGroup = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntlistGroup; i++ ) {
			XDRCollectEventUserInfoObjectGroup _listGroup = new XDRCollectEventUserInfoObjectGroup();
			Serializer.LoadMessage( stream, _listGroup );
			listGroup.Add( _listGroup);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 조각, 토이, 포인트 오브젝트 종류 추가.
// 2015-08-03
public sealed class RES_V270_NotifyCollectEventObjectGather : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. The body is an event-type byte, a list of completed group ids
	/// and a map from group id to nested object lists.
	/// </summary>
	public const int nMsgID = 61318282;
	bool bSubMessageFlag = false;

	//[optional] [ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입
	public byte eventType;

	//[optional] 완료된 그룹이 있을때만 내려옴.
	public List<byte> listCompleteGroupId = new List<byte>();

	//[optional] 즉시 업데이트된것만 내려옴
	public Dictionary<byte, XDRCollectEventObjectInfoList> mapObjectInfolist = new Dictionary<byte, XDRCollectEventObjectInfoList>();

	public RES_V270_NotifyCollectEventObjectGather() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V270_NotifyCollectEventObjectGather";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetByteLength( eventType );

		// Four bytes for the list count plus one GetByteLength per completed group id. Three
		// completed groups cost 4 plus three byte lengths.
		nLength += 4;
		foreach(byte _listCompleteGroupId in listCompleteGroupId) {
			nLength += Serializer.GetByteLength( _listCompleteGroupId );
		}

		// A second 4-byte count for the map, then a byte key and a nested message length per
		// entry.
		nLength += 4;
		foreach(KeyValuePair<byte, XDRCollectEventObjectInfoList> _mapObjectInfolist in mapObjectInfolist) {
			nLength += Serializer.GetByteLength( _mapObjectInfolist.Key );
			nLength += Serializer.GetMessageLength( _mapObjectInfolist.Value );
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveByte( stream, eventType );

		// The list count goes first, then each id through SaveByte. An empty list writes only the
		// zero count.
		stream.Write( IPAddress.HostToNetworkOrder( listCompleteGroupId.Count ) );
		foreach(byte _listCompleteGroupId in listCompleteGroupId) {
			Serializer.SaveByte( stream, _listCompleteGroupId );
		}

		// The map count follows the list's elements immediately. Each key byte is written just
		// before its value message, and Load expects that pairing.
		stream.Write( IPAddress.HostToNetworkOrder( mapObjectInfolist.Count ) );
		foreach(KeyValuePair<byte, XDRCollectEventObjectInfoList> _mapObjectInfolist in mapObjectInfolist) {
			Serializer.SaveByte( stream, _mapObjectInfolist.Key );
			Serializer.SaveMessage( stream, _mapObjectInfolist.Value );
		}
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V270_NotifyCollectEventObjectGather.Load() - Invalid message identifier" );
			}
		}

		eventType = Serializer.LoadByte( stream );

		// Each collection is cleared before refilling, so reusing the object does not accumulate
		// ids or entries across notifications.
		listCompleteGroupId.Clear();
		int nCntlistCompleteGroupId = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntlistCompleteGroupId; i++ ) {
			byte _listCompleteGroupId = Serializer.LoadByte( stream );
			listCompleteGroupId.Add( _listCompleteGroupId);
		}

		mapObjectInfolist.Clear();
		int nCntmapObjectInfolist = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntmapObjectInfolist; i++ ) {
			// The key is read before its nested value. Reversing this order misaligns every entry
			// after the first.
			byte _key = Serializer.LoadByte( stream );
			XDRCollectEventObjectInfoList _value = new XDRCollectEventObjectInfoList();
			Serializer.LoadMessage( stream, _value );
			// A repeated key in the stream makes Dictionary.Add throw ArgumentException and leaves
			// the map partly filled.
			mapObjectInfolist.Add( _key, _value );
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 완료 시 결과 코드 내려주기 + ReceiveItem 제거.
// 2015-08-03
public sealed class REQ_V270_CollectEventReceiveReward : XDR.IMessage
{
	/// <summary>
	/// Same two-byte body as the V270 user-info request, eventType then groupId. Only nMsgID
	/// distinguishes them.
	/// </summary>
	public const int nMsgID = 40190154;
	bool bSubMessageFlag = false;

	//[optional/between 1 and 5] [ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입
	public byte eventType;

	//[optional/between 1 and 5] 요청 그룹 식별자. 값이 없으면 전체 그룹(보류)
	public byte groupId;

	public REQ_V270_CollectEventReceiveReward() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "REQ_V270_CollectEventReceiveReward";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetByteLength( eventType );

		nLength += Serializer.GetByteLength( groupId );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveByte( stream, eventType );

		Serializer.SaveByte( stream, groupId );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "REQ_V270_CollectEventReceiveReward.Load() - Invalid message identifier" );
			}
		}

		// Read in the order Save writes: eventType first, then groupId.
		eventType = Serializer.LoadByte( stream );

		groupId = Serializer.LoadByte( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// 보상 받기 응답. 결과코드 추가.
// 2015-08-03
public sealed class RES_V270_CollectEventReceiveReward : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. The body is a result code, the event-type and group bytes, then
	/// one reward id-to-count map.
	/// </summary>
	public const int nMsgID = 141966586;
	bool bSubMessageFlag = false;

	public int resultCode;

	//[ 조각 | 토이 | 포인트 ] 을 구분하는 이벤트 타입
	public byte eventType;

	public byte groupId;
	public Dictionary<ushort, ushort> rewardIdAndCount = new Dictionary<ushort, ushort>();

	public RES_V270_CollectEventReceiveReward() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V270_CollectEventReceiveReward";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetIntLength( resultCode );

		nLength += Serializer.GetByteLength( eventType );

		nLength += Serializer.GetByteLength( groupId );

		// Four bytes for the reward count plus a key and a value length per entry. One reward
		// entry adds 4 + key length + value length.
		nLength += 4;
		foreach(KeyValuePair<ushort, ushort> _rewardIdAndCount in rewardIdAndCount) {
			nLength += Serializer.GetUShortLength( _rewardIdAndCount.Key );
			nLength += Serializer.GetUShortLength( _rewardIdAndCount.Value );
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveInt( stream, resultCode );

		Serializer.SaveByte( stream, eventType );

		Serializer.SaveByte( stream, groupId );

		// The count comes first so Load can rebuild the map. Entry order follows dictionary
		// enumeration and is not preserved as meaningful.
		stream.Write( IPAddress.HostToNetworkOrder( rewardIdAndCount.Count ) );
		foreach(KeyValuePair<ushort, ushort> _rewardIdAndCount in rewardIdAndCount) {
			Serializer.SaveUShort( stream, _rewardIdAndCount.Key );
			Serializer.SaveUShort( stream, _rewardIdAndCount.Value );
		}
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V270_CollectEventReceiveReward.Load() - Invalid message identifier" );
			}
		}

		resultCode = Serializer.LoadInt( stream );

		eventType = Serializer.LoadByte( stream );

		groupId = Serializer.LoadByte( stream );

		// Cleared before refilling. A duplicate reward id in the stream makes Add throw partway
		// through the loop.
		rewardIdAndCount.Clear();
		int nCntrewardIdAndCount = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntrewardIdAndCount; i++ ) {
			ushort _key = Serializer.LoadUShort( stream );
			ushort _value = Serializer.LoadUShort( stream );
			rewardIdAndCount.Add( _key, _value );
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
