/*
 * Serializes a long user number and an unsigned 16-bit play level as an XDR message, prefixed with
 * its big-endian message ID unless the sub-message flag marks it as nested. GetLength, Save and
 * Load walk the two fields in the same order.
 */
using XDR;
using XDR.Translator;

public sealed class RES_UserInit : IMessage
{
	public const int nMsgID = 267213514;

    private bool bSubMessageFlag;

    public long nUserNo;
    public ushort nPlayLevel;

	public RES_UserInit()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "RES_UserInit";
    }

    public override int GetLength()
	{
		int nLength = 0;

		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength( nUserNo );
		// Uses the ushort helpers, so the level always stays within 0 to 65535.
		nLength += Serializer.GetUShortLength( nPlayLevel );
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveLong( stream, nUserNo );
		Serializer.SaveUShort( stream, nPlayLevel );
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			if( nMsgID != RES_UserInit.nMsgID )
	            throw new XDRException("RES_UserInit.Load() - Invalid message identifier");
		}

		nUserNo = Serializer.LoadLong( stream );
		// Read second, after nUserNo, matching the order in which Save writes them.
		nPlayLevel = Serializer.LoadUShort( stream );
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
