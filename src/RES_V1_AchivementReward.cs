/*
 * Serializes a reward result as an XDR message: a long user number, a UTF-8 event ID string, and
 * two unsigned 32-bit values for the reward type and amount. Unless the sub-message flag is set, a
 * big-endian message ID comes first, and Load throws on any other ID. The three methods must agree
 * on field order, because the fields are read back purely by position.
 */
using UnityEngine;
using XDR;
using XDR.Translator;

public sealed class RES_V1_AchivementReward : IMessage
{
	public const int nMsgID = 244549770;

    private bool bSubMessageFlag;

    public long nUserNo;
    public string strEvtID;
    public uint nCommonRewardType;
    public uint nRewardAmount;

	public RES_V1_AchivementReward()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "RES_V1_AchivementReward";
    }

    public override int GetLength()
	{
		int nLength = 0;

		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength( nUserNo );
		nLength += Serializer.GetStringLength( strEvtID, "utf-8" );
		// Both reward fields use the uint helpers, so a value read back is never negative.
		nLength += Serializer.GetUIntLength( nCommonRewardType );
		nLength += Serializer.GetUIntLength( nRewardAmount );
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveLong( stream, nUserNo );
		Serializer.SaveString( stream, strEvtID, "utf-8" );
		Serializer.SaveUInt( stream, nCommonRewardType );
		Serializer.SaveUInt( stream, nRewardAmount );
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			// Rejects the stream before touching any field, so a failed load leaves the previous
			// values in place.
			if( nMsgID != RES_V1_AchivementReward.nMsgID )
	            throw new XDRException("RES_V1_AchivementReward.Load() - Invalid message identifier");
		}

		nUserNo = Serializer.LoadLong( stream );
		strEvtID = Serializer.LoadString( stream, "utf-8" );
		nCommonRewardType = Serializer.LoadUInt( stream );
		nRewardAmount = Serializer.LoadUInt( stream );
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
