/*
 * Carries a single long user number as an XDR message. It is framed like the other messages here:
 * a big-endian ID prefix that the sub-message flag can turn off, followed by the field.
 */
using XDR;
using XDR.Translator;

public sealed class REQ_UserInit : IMessage
{
	public const int nMsgID = 162496730;

    private bool bSubMessageFlag;

    public long userNo;

	public REQ_UserInit()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

    public override string  GetName()
    {
        return "REQ_UserInit";
    }

    public override int GetLength()
	{
		int nLength = 0;

		// The ID counts toward the length only when Save will write it.
		if( !this.bSubMessageFlag )
			nLength += Serializer.GetIntLength(nMsgID);

		nLength += Serializer.GetLongLength( userNo );
		return nLength;
	}

	public override void Save( System.IO.BinaryWriter stream )
	{
		if( !this.bSubMessageFlag )
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));		// Message ID

		Serializer.SaveLong( stream, userNo );
	}

	public override void Load( System.IO.BinaryReader stream )
	{
		if( !this.bSubMessageFlag )
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			// Throws XDRException before userNo is read, so a wrong message leaves userNo
			// unchanged.
			if( nMsgID != REQ_UserInit.nMsgID )
	            throw new XDRException("REQ_UserInit.Load() - Invalid message identifier");
		}

		userNo = Serializer.LoadLong( stream );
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
