/*
 * Holds four integer counters and serializes them as an XDR message. GetLength, Save and Load
 * visit the fields in the same order: ruby, heart, heart charge remaining time, friend coin.
 * Unless the sub-message flag is set, the message ID comes first as a big-endian 32-bit int, and
 * Load rejects any other ID.
 */
using XDR;
using XDR.Translator;

public sealed class GameAsset : IMessage
{
	public const int nMsgID = 248619834;

    private bool bSubMessageFlag;

    public int nRuby;
    public int nHeart;
    public int nHeartChargeRemainTime;
    public int nFriendCoin;

	public GameAsset()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "GameAsset";
    }

    public override int GetLength()
	{
		int nLength = 0;

		// When this message is nested inside another one, no ID is written, so the length must
		// leave it out too.
		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetIntLength( nRuby );
		nLength += Serializer.GetIntLength( nHeart );
		nLength += Serializer.GetIntLength( nHeartChargeRemainTime );
		nLength += Serializer.GetIntLength( nFriendCoin );
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveInt( stream, nRuby );
		Serializer.SaveInt( stream, nHeart );
		Serializer.SaveInt( stream, nHeartChargeRemainTime );
		Serializer.SaveInt( stream, nFriendCoin );
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			// A mismatch means the stream holds a different message type, and reading stops before
			// any field is changed.
			if( nMsgID != GameAsset.nMsgID )
	            throw new XDRException("GameAsset.Load() - Invalid message identifier");
		}

		nRuby = Serializer.LoadInt( stream );
		nHeart = Serializer.LoadInt( stream );
		nHeartChargeRemainTime = Serializer.LoadInt( stream );
		nFriendCoin = Serializer.LoadInt( stream );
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
