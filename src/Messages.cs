/*
 * Serializes a request that carries a target id, a list of ingredient ids and a boolean, and a
 * response that carries a result code and a resulting id. Both use the same XDR.IMessage framing:
 * an optional leading id that Load verifies, fields in a fixed order, and lists written as a
 * 4-byte count followed by their elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;

// Send parameters for mini evolution.
public sealed class REQ_V300_MinimonEvolution : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. It must match the peer's value for this request.
	/// </summary>
	public const int nMsgID = 131358298;
	bool bSubMessageFlag = false;


	/// <summary>
	/// Wire order follows Save, not the declaration order here: targetId, then the ingredient list,
	/// then byAsset last. GetLength and Load keep that same sequence.
	/// </summary>
	public uint targetId;
	public bool byAsset;
	public List<uint> ingrMinimonIds = new List<uint>();

	public REQ_V300_MinimonEvolution() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "REQ_V300_MinimonEvolution";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetUIntLength( targetId );

		// The list costs a 4-byte count plus one GetUIntLength per id. Three ingredient ids add 4
		// plus three uint lengths.
		nLength += 4;
		foreach(uint _ingrMinimonIds in ingrMinimonIds) {
			nLength += Serializer.GetUIntLength( _ingrMinimonIds );
		}

		nLength += Serializer.GetBooleanLength( byAsset );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveUInt( stream, targetId );
		// The ingredient count is written between targetId and byAsset, so the boolean's position
		// depends on how many ids precede it.
		stream.Write( IPAddress.HostToNetworkOrder( ingrMinimonIds.Count ) );
		foreach(uint _ingrMinimonIds in ingrMinimonIds) {
			Serializer.SaveUInt( stream, _ingrMinimonIds );
		}
		Serializer.SaveBoolean( stream, byAsset );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "REQ_V300_MinimonEvolution.Load() - Invalid message identifier" );
			}
		}

		targetId = Serializer.LoadUInt( stream );
		// Cleared before refilling, so a reused instance keeps no ingredient ids from an earlier
		// Load. A non-positive count leaves the list empty.
		ingrMinimonIds.Clear();
		int nCntingrMinimonIds = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for( int i=0; i<nCntingrMinimonIds; i++ ) {
			uint _ingrMinimonIds = Serializer.LoadUInt( stream );
			ingrMinimonIds.Add( _ingrMinimonIds);
		}
		byAsset = Serializer.LoadBoolean( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}

// Receive result code for mini evolution.
public sealed class RES_V300_MinimonEvolution : XDR.IMessage
{
	/// <summary>
	/// Identifier checked by Load. The body is a result code followed by a single uint.
	/// </summary>
	public const int nMsgID = 36288618;
	bool bSubMessageFlag = false;


	public int resultCode;
	public uint resultMinimonId;

	public RES_V300_MinimonEvolution() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "RES_V300_MinimonEvolution";
	}

	public override int GetLength() {
		int nLength = 0;

		if (false == bSubMessageFlag) {
			nLength += Serializer.GetIntLength( nMsgID );
		}

		nLength += Serializer.GetIntLength( resultCode );

		nLength += Serializer.GetUIntLength( resultMinimonId );

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream) {
		if (false == bSubMessageFlag) {
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}

		Serializer.SaveInt( stream, resultCode );

		// resultMinimonId follows resultCode. Load reads them in this order, and both are always
		// written whatever the result code holds.
		Serializer.SaveUInt( stream, resultMinimonId );
	}

	public override void Load(System.IO.BinaryReader stream) {
		if (false == bSubMessageFlag) {
			int nMsgID_ = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			
			if( nMsgID_ != nMsgID ) {
				throw new XDR.XDRException( "RES_V300_MinimonEvolution.Load() - Invalid message identifier" );
			}
		}

		resultCode = Serializer.LoadInt( stream );

		resultMinimonId = Serializer.LoadUInt( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
