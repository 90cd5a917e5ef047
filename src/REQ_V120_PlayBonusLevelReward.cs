//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: REQ_V120_PlayBonusLevelReward.cs
//////////////////////////////////////////////////////////////////////////////
#region Using Directives

using System;
using System.IO;
using System.Xml.Serialization;
using System.Net;

using XDR;
using XDR.Translator;
#endregion

//////////////////////////////////////////////////////////////////////////////
//
// REQ_V120_PlayBonusLevelReward
//
//////////////////////////////////////////////////////////////////////////////
public sealed class REQ_V120_PlayBonusLevelReward : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 16117130; 

	/// <summary>
	/// This message has the same layout as REQ_V120_PlayBonusLevelMain, and only the identifier
	/// tells them apart.
	/// </summary>
	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "REQ_V120_PlayBonusLevelReward";
	}

	public override int GetLength()  
	{ 
		int nLength = 0; 

		// The identifier is counted only when the message is not embedded as a sub-message.
		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	// Example: 8 bytes for the long plus 2 for the ushort gives 10, or 14 with the identifier.
       	nLength += Serializer.GetLongLength(nUserNo); 
       	nLength += Serializer.GetUShortLength(nPlayBonusLevel); 

		return nLength; 
	} 

	public override void Save(System.IO.BinaryWriter stream) 
	{
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 먼저 메시지 식별자를 보낸다. 

			stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
		}

		// (Step 2) 그 다음 필드 타입에 맞는 Serialize() 함수를 호출한다. 

		Serializer.SaveLong(stream, nUserNo); 
		// Save, Load and GetLength must keep the same field order: first the user number, then the
		// level.
		Serializer.SaveUShort(stream, nPlayBonusLevel); 
	}

	public override void Load(System.IO.BinaryReader stream) 
	{ 
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 메시지 식별자 다음에 메시지가 와야 한다. 

			int nThisMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 

			// A mismatch throws before any field is read, so the existing field values stay
			// unchanged.
			if (nThisMsgID != nMsgID) 
			{ 
				// (Step 2) 식별자가 일치하지 않으면 예외를 던진다. 

				throw new XDRException("REQ_V120_PlayBonusLevelReward.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nUserNo = Serializer.LoadLong(stream); 
		nPlayBonusLevel = Serializer.LoadUShort(stream); 
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) 
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() 
	{
		return this.bSubMessageFlag;
	}


	// Serializable fields
    private bool bSubMessageFlag;

	public long nUserNo;
	public ushort nPlayBonusLevel;

	// Constructors

	public REQ_V120_PlayBonusLevelReward() 
	{ 
		this.bSubMessageFlag = false;
	}
}
