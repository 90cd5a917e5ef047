/*
 * Serializes the stage-open response: an error code, an opening money type and cost, a nested
 * money info message, the current level and the unlocked stage. Save, Load and GetLength walk the
 * fields in the same order, with the optional id header governed by bSubMessageFlag. The nested
 * message is written and read in place between nOpenCost and nCurrentLevel.
 */
using System.IO;
using XDR.Translator;

// stageOpen
public sealed class RES_StageOpen : XDR.IMessage
{
	public const int nMsgID = 180515290;
	// subMessage flag
	private bool	bSubMessageFlag;

	public int	nErrCode;
	public byte	nOpenMoneyType;
	public ushort 	nOpenCost;

	/// <summary>
	/// Created at construction, so Save and GetLength have an object to serialize, and Load fills
	/// this same instance instead of replacing it.
	/// </summary>
	public USER_MONEYINFO	oUserMoneyInfo = new USER_MONEYINFO();
	public ushort 	nCurrentLevel;
	public ushort 	nUnlockStage;

	public RES_StageOpen()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{ 
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_StageOpen";
	}

	public override int GetLength()
	{
		int a = 0;

		if( !this.bSubMessageFlag ){
			a += Serializer.GetIntLength( nMsgID );
		}
		a += Serializer.GetIntLength( this.nErrCode );
		// nOpenMoneyType is a byte field, so it is counted with GetByteLength and written with
		// SaveByte rather than with an int size.
		a += Serializer.GetByteLength( this.nOpenMoneyType );
		a += Serializer.GetUShortLength( this.nOpenCost );
		a += Serializer.GetMessageLength( oUserMoneyInfo );
		a += Serializer.GetUShortLength( this.nCurrentLevel );
		a += Serializer.GetUShortLength( this.nUnlockStage );
	
		return a;
	}

	public override void Save(BinaryWriter stream)
	{
		if( !this.bSubMessageFlag ){
			stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, this.nErrCode );
		Serializer.SaveByte( stream, this.nOpenMoneyType );
		Serializer.SaveUShort( stream, this.nOpenCost );
		Serializer.SaveMessage( stream, oUserMoneyInfo );
		Serializer.SaveUShort( stream, this.nCurrentLevel );
		Serializer.SaveUShort( stream, this.nUnlockStage );
	}

	public override void Load(BinaryReader stream)
	{
		if( !this.bSubMessageFlag ){
			int msgid = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if( msgid != nMsgID ) throw new XDR.XDRException("RES_StageOpen.Load() - Invalid message identifier");
		}
	
		this.nErrCode = Serializer.LoadInt( stream );
		this.nOpenMoneyType = Serializer.LoadByte( stream );
		this.nOpenCost = Serializer.LoadUShort( stream );
 		// Load reuses oUserMoneyInfo, so the stream's values overwrite whatever it held before.
 		Serializer.LoadMessage( stream, oUserMoneyInfo );
		this.nCurrentLevel = Serializer.LoadUShort( stream );
		this.nUnlockStage = Serializer.LoadUShort( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag){
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag(){
		return this.bSubMessageFlag;
	}
}
