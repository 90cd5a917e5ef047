/*
 * Pairs a long user number with a nested GameAsset and serializes both as one XDR message. The
 * nested asset's length, bytes and fields are handled by Serializer's message helpers rather than
 * inline. The outer message ID is prefixed in big-endian order unless the sub-message flag is set.
 */
using XDR;
using XDR.Translator;

public sealed class RES_GameAssetSync : IMessage
{
	public const int nMsgID = 242380410;

    private bool bSubMessageFlag;

    public long nUserNo;
    /// <summary>
    /// Created up front so Load can fill this existing instance instead of allocating a new one.
    /// </summary>
    public GameAsset gameAsset = new GameAsset();

	public RES_GameAssetSync()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "RES_GameAssetSync";
    }

    public override int GetLength()
	{
		int nLength = 0;

		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength( nUserNo );
		nLength += Serializer.GetMessageLength( gameAsset );
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveLong( stream, nUserNo );
		Serializer.SaveMessage( stream, gameAsset );
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			if( nMsgID != RES_GameAssetSync.nMsgID )
	            throw new XDRException("RES_GameAssetSync.Load() - Invalid message identifier");
		}

		nUserNo = Serializer.LoadLong( stream );
		// Reads into gameAsset in place, so gameAsset must not be null here.
		Serializer.LoadMessage( stream, gameAsset );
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
