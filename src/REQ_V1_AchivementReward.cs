/*
 * Serializes a long user number followed by a UTF-8 string event ID as an XDR message, with a
 * big-endian message ID prefix unless the sub-message flag is set. GetLength, Save and Load must
 * keep the same field order, because Load reads the fields back purely by position.
 */
using UnityEngine;
using XDR;
using XDR.Translator;

public sealed class REQ_V1_AchivementReward : IMessage
{
	public const int nMsgID = 150704602;

    private bool bSubMessageFlag;

    public long userNo;
    public string strEvtID;

	public REQ_V1_AchivementReward()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "REQ_V1_AchivementReward";
    }

    public override int GetLength()
	{
		int nLength = 0;

		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength( userNo );
		// This encoding name must match the one passed to SaveString and LoadString, or the
		// counted length may not match the bytes written.
		nLength += Serializer.GetStringLength( strEvtID, "utf-8" );
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveLong( stream, userNo );
		Serializer.SaveString( stream, strEvtID, "utf-8" );
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			if( nMsgID != REQ_V1_AchivementReward.nMsgID )
	            throw new XDRException("REQ_V1_AchivementReward.Load() - Invalid message identifier");
		}

		userNo = Serializer.LoadLong( stream );
		// Read after userNo, mirroring the order in which Save writes them.
		strEvtID = Serializer.LoadString( stream, "utf-8" );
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
