//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: RES_V120_PlayBonusLevelMain.cs
//////////////////////////////////////////////////////////////////////////////
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Net;

using XDR;
using XDR.Translator;
#endregion

//////////////////////////////////////////////////////////////////////////////
//
// RES_V120_PlayBonusLevelMain
//
//////////////////////////////////////////////////////////////////////////////
public sealed class RES_V120_PlayBonusLevelMain : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 193333834; 

	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "RES_V120_PlayBonusLevelMain";
	}

	/// <summary>
	/// Sums the optional ID, the four fixed fields, two counted blocks and two trailing reward
	/// values, in Save's order.
	/// </summary>
	public override int GetLength()  
	{ 
		int nLength = 0; 

		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	nLength += Serializer.GetIntLength(nErrCode); 
       	nLength += Serializer.GetUShortLength(nPlayBonusLevel); 
       	nLength += Serializer.GetUShortLength(nHeart); 
       	nLength += Serializer.GetUShortLength(nRemainSec); 

       	// Four bytes for the dictionary count that Save writes with BinaryWriter.Write(int).
       	nLength += 4;
		
		foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
		{
            nLength += Serializer.GetUShortLength(pair.Key); 
            nLength += Serializer.GetMessageLength(pair.Value);
		}

       	// A second four-byte count, this one for the goods list.
       	nLength += 4;
		
		// Each GAMEGOODS entry adds only its own message length, because unlike the dictionary it
		// has no key. Three goods add 4 plus their three lengths.
		foreach (GAMEGOODS item in lstInGameGoods)
		{
            nLength += Serializer.GetMessageLength(item);
		}
        // The reward fields are counted after both blocks because Save writes them last.
        nLength += Serializer.GetUIntLength(nClearRewardType); 
       	nLength += Serializer.GetUIntLength(nClearRewardAmount); 

		return nLength; 
	} 

	/// <summary>
	/// Layout: an optional ID, error code, level, heart, remaining seconds, the item dictionary,
	/// the goods list, then reward type and amount. Load must follow it exactly.
	/// </summary>
	public override void Save(System.IO.BinaryWriter stream) 
	{
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 먼저 메시지 식별자를 보낸다. 

			stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
		}

		// (Step 2) 그 다음 필드 타입에 맞는 Serialize() 함수를 호출한다. 

		Serializer.SaveInt(stream, nErrCode); 
		Serializer.SaveUShort(stream, nPlayBonusLevel); 
		Serializer.SaveUShort(stream, nHeart);
		Serializer.SaveUShort(stream, nRemainSec);
        // The count is written big-endian before the pairs, so Load can size its loop.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));

        foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
        {
            Serializer.SaveUShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }

        // This count is also big-endian. With an empty list, only these four bytes are written for
        // the goods block.
        stream.Write(IPAddress.HostToNetworkOrder(lstInGameGoods.Count));

        foreach (GAMEGOODS item in lstInGameGoods)
        {
            Serializer.SaveMessage(stream, item);
        }
		
		// Written after both variable-length blocks, so a reader reaches them only after consuming
		// every entry.
		Serializer.SaveUInt(stream, nClearRewardType); 
		Serializer.SaveUInt(stream, nClearRewardAmount); 
	}

	/// <summary>
	/// An ID mismatch throws XDRException before any field is assigned. After that, fields are read
	/// in Save's order.
	/// </summary>
	public override void Load(System.IO.BinaryReader stream) 
	{ 
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 메시지 식별자 다음에 메시지가 와야 한다. 

			int nThisMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 

			if (nThisMsgID != nMsgID) 
			{ 
				// (Step 2) 식별자가 일치하지 않으면 예외를 던진다. 

				throw new XDRException("RES_V120_PlayBonusLevelMain.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nErrCode = Serializer.LoadInt(stream); 
		nPlayBonusLevel = Serializer.LoadUShort(stream); 
		nHeart = Serializer.LoadUShort(stream);
		nRemainSec = Serializer.LoadUShort(stream);
        // A count of zero or less skips the loop, leaving the dictionary empty.
        int nNum_1 = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
        
        // Clearing first makes a reload replace the entries rather than add to them.
        lstUserItem.Clear();
        
        for (int i = 0; i < nNum_1; i++)
        {
            ushort usKey = Serializer.LoadUShort(stream);
            USER_ITEM obj = new USER_ITEM(); 
            Serializer.LoadMessage(stream, obj);
            // Dictionary.Add throws ArgumentException on a repeated key, which stops the load
            // partway.
            lstUserItem.Add(usKey, obj);
        }

        int nNum_2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        
        // Cleared for the same reason as the dictionary, so reused instances do not keep old
        // goods.
        lstInGameGoods.Clear();
 
        for (int i = 0; i < nNum_2; i++)
        {
            // A new GAMEGOODS per entry keeps list elements from sharing one object.
            GAMEGOODS obj = new GAMEGOODS();
            Serializer.LoadMessage(stream, obj);
            lstInGameGoods.Add(obj);
        }
		// These are read only after both blocks, matching their position in Save.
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

	public int nErrCode;
	public ushort nPlayBonusLevel;
	
	public ushort nHeart;
	public ushort nRemainSec;
	
	/// <summary>
	/// GetLength and Save enumerate this and the goods list without a null check, so neither may be
	/// set to null.
	/// </summary>
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();
	public List<GAMEGOODS> lstInGameGoods = new List<GAMEGOODS>();
	public uint nClearRewardType;
	public uint nClearRewardAmount;

	// Constructors

	public RES_V120_PlayBonusLevelMain() 
	{ 
		this.bSubMessageFlag = false;
	}
}
