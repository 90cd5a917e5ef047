/*
 * Serializes the heart-and-item charge response as a flat record: error code, user number, nTxId,
 * play level and heart count, with no collections. Save writes an optional network-order id
 * followed by the fields. Load reads them in the same order after checking the id, and GetLength
 * adds their sizes; SubMessageFlag removes the id from all three.
 */
using System.IO;
using XDR.Translator;

// RES_V1_PlayChargeHeartAndItem
public sealed class RES_V1_PlayChargeHeartAndItem : XDR.IMessage
{
	public const int nMsgID = 66216122;
	// subMessage flag
	private bool	SubMessageFlag;

	public int	nErrCode;
	public long 	nUserNo;
	/// <summary>
	/// nTxId follows nUserNo, the same order in which the REQ_V1_PlayChargeHeartAndItem request
	/// writes these two longs.
	/// </summary>
	public long 	nTxId;
	public ushort 	nPlayLevel;
	public ushort 	nHeart;

	public RES_V1_PlayChargeHeartAndItem()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_V1_PlayChargeHeartAndItem";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetIntLength( this.nErrCode );
		a += Serializer.GetLongLength( this.nUserNo );
		a += Serializer.GetLongLength( this.nTxId );
		a += Serializer.GetUShortLength( this.nPlayLevel );
		a += Serializer.GetUShortLength( this.nHeart );
	
		return a;
	}

	public override void Save(BinaryWriter stream)
	{
		if( !this.SubMessageFlag ){
			stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, this.nErrCode );
		Serializer.SaveLong( stream, this.nUserNo );
		Serializer.SaveLong( stream, this.nTxId );
		Serializer.SaveUShort( stream, this.nPlayLevel );
		Serializer.SaveUShort( stream, this.nHeart );
	}

	public override void Load(BinaryReader stream)
	{
		// When the flag is set, Load starts directly at nErrCode, so the caller's stream must
		// already be past any header.
		if( !this.SubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("RES_V1_PlayChargeHeartAndItem.Load() - Invalid message identifier");
		}
	
		this.nErrCode = Serializer.LoadInt( stream );
		this.nUserNo = Serializer.LoadLong( stream );
		this.nTxId = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
		this.nHeart = Serializer.LoadUShort( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.SubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.SubMessageFlag;
	}
}
