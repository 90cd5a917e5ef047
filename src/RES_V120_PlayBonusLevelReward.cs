//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: RES_V120_PlayBonusLevelReward.cs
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
// RES_V120_PlayBonusLevelReward
//
//////////////////////////////////////////////////////////////////////////////
public sealed class RES_V120_PlayBonusLevelReward : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 91527978; 

	/// <summary>
	/// This message has no error code field, unlike the other responses here.
	/// </summary>
	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "RES_V120_PlayBonusLevelReward";
	}

	public override int GetLength()  
	{ 
		int nLength = 0; 

		// The identifier adds 4 bytes only for a top-level message.
		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	// Example: two uints take 8 bytes, or 12 with the identifier.
       	nLength += Serializer.GetUIntLength(nClearRewardType); 
       	nLength += Serializer.GetUIntLength(nClearRewardAmount); 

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

		Serializer.SaveUInt(stream, nClearRewardType); 
		// The amount must follow the type. Both are written in the same order that Load reads
		// them.
		Serializer.SaveUInt(stream, nClearRewardAmount); 
	}

	public override void Load(System.IO.BinaryReader stream) 
	{ 
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 메시지 식별자 다음에 메시지가 와야 한다. 

			int nThisMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 

			// A wrong identifier throws before nClearRewardType is read.
			if (nThisMsgID != nMsgID) 
			{ 
				// (Step 2) 식별자가 일치하지 않으면 예외를 던진다. 

				throw new XDRException("RES_V120_PlayBonusLevelReward.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nClearRewardType = Serializer.LoadUInt(stream); 
		nClearRewardAmount = Serializer.LoadUInt(stream); 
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

	public uint nClearRewardType;
	public uint nClearRewardAmount;

	// Constructors

	public RES_V120_PlayBonusLevelReward() 
	{ 
		this.bSubMessageFlag = false;
	}
}
