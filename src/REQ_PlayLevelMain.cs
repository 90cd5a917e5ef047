/*
 * Carries a user number and a play level as one request message, laid out in a fixed order: an
 * optional network-order message id header, then nUserNo, then nPlayLevel. GetLength, Save and
 * Load all branch on the same SubMessageFlag, so the three stay in step. Load must read the fields
 * in the same order Save writes them.
 */
using System.IO;
using XDR.Translator;

// 게임시작 화면 정보
public sealed class REQ_PlayLevelMain : XDR.IMessage
{
	public const int nMsgID = 241100922;
	// subMessage flag
	private bool SubMessageFlag;

	public long	nUserNo;
	public ushort 	nPlayLevel;

	public REQ_PlayLevelMain()
	{
		this.SubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_PlayLevelMain";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.SubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetLongLength( this.nUserNo );
		a += Serializer.GetUShortLength( this.nPlayLevel );
	
		return a;
	}

	public override void Save(BinaryWriter stream)
	{
		if( !this.SubMessageFlag ){
			stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveLong( stream, this.nUserNo );
		Serializer.SaveUShort( stream, this.nPlayLevel );
	}

	public override void Load(BinaryReader stream)
	{
		// Load rejects a stream whose leading id differs from nMsgID by throwing XDRException
		// before any field is read, so the fields keep their earlier values.
		if( !this.SubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("REQ_PlayLevelMain.Load() - Invalid message identifier");
		}
	
		this.nUserNo = Serializer.LoadLong( stream );
		this.nPlayLevel = Serializer.LoadUShort( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.SubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.SubMessageFlag;
	}
}
