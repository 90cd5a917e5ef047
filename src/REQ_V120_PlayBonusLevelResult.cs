//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: REQ_V120_PlayBonusLevelResult.cs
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
// REQ_V120_PlayBonusLevelResult
//
//////////////////////////////////////////////////////////////////////////////
public sealed class REQ_V120_PlayBonusLevelResult : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 233871130; 

	/// <summary>
	/// Returns the same constant that Save writes as the message prefix and that Load compares
	/// against.
	/// </summary>
	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "REQ_V120_PlayBonusLevelResult";
	}

	/// <summary>
	/// Adds up the size of each field in the same order Save writes them. The ID is counted only
	/// when the sub-message flag is clear, which matches Save.
	/// </summary>
	public override int GetLength()  
	{ 
		int nLength = 0; 

		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	nLength += Serializer.GetLongLength(nUserNo); 
       	nLength += Serializer.GetLongLength(nTxId); 
       	nLength += Serializer.GetUShortLength(nPlayStage); 
       	nLength += Serializer.GetUShortLength(nPlayBonusLevel); 
       	nLength += Serializer.GetBooleanLength(isComplete); 
       	nLength += Serializer.GetUIntLength(nScore); 
       	nLength += Serializer.GetByteLength(nMedal); 

       	// Four bytes for the entry count. Save writes this count with BinaryWriter.Write(int), not
       	// through Serializer.
       	nLength += 4;
		
		// Each entry costs its ushort key plus the nested USER_ITEM's own message length. An empty
		// dictionary adds nothing beyond the count.
		foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
		{
            nLength += Serializer.GetUShortLength(pair.Key); 
            nLength += Serializer.GetMessageLength(pair.Value);
		}

       	// A second four-byte count, for the code list. With three codes, the list adds 4 plus
       	// three ushort lengths.
       	nLength += 4;
		
		foreach (ushort item in buyGameItemCodeList)
		{
            nLength += Serializer.GetUShortLength(item); 
		}
        nLength += Serializer.GetBooleanLength(isChargeHeartAndItem); 

		return nLength; 
	} 

	/// <summary>
	/// The order of these writes fixes the wire layout and must match Load and GetLength. Moving
	/// any single line shifts every field after it for the reader.
	/// </summary>
	public override void Save(System.IO.BinaryWriter stream) 
	{
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 먼저 메시지 식별자를 보낸다. 

			stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
		}

		// (Step 2) 그 다음 필드 타입에 맞는 Serialize() 함수를 호출한다. 

		Serializer.SaveLong(stream, nUserNo); 
		Serializer.SaveLong(stream, nTxId); 
		Serializer.SaveUShort(stream, nPlayStage); 
		Serializer.SaveUShort(stream, nPlayBonusLevel); 
		Serializer.SaveBoolean(stream, isComplete); 
		Serializer.SaveUInt(stream, nScore); 
		Serializer.SaveByte(stream, nMedal); 
        // The count goes out big-endian, so 2 becomes the bytes 00 00 00 02. Load reverses this
        // with NetworkToHostOrder.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));

        // Entries are written in the dictionary's enumeration order, each as key then value, so
        // Load can rebuild the pairs from that sequence.
        foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
        {
            Serializer.SaveUShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));

        foreach (ushort item in buyGameItemCodeList)
        {
            Serializer.SaveUShort(stream, item);
        }
		
		// The flag comes last, after both variable-length blocks, so a reader reaches it only
		// after consuming every entry and code.
		Serializer.SaveBoolean(stream, isChargeHeartAndItem); 
	}

	/// <summary>
	/// Reads the fields in exactly Save's order. On an ID mismatch, the exception comes after four
	/// bytes are consumed and before any field is assigned.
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

				throw new XDRException("REQ_V120_PlayBonusLevelResult.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nUserNo = Serializer.LoadLong(stream); 
		nTxId = Serializer.LoadLong(stream); 
		nPlayStage = Serializer.LoadUShort(stream); 
		nPlayBonusLevel = Serializer.LoadUShort(stream); 
		isComplete = Serializer.LoadBoolean(stream); 
		nScore = Serializer.LoadUInt(stream); 
		nMedal = Serializer.LoadByte(stream); 
        // With a count of zero or less, the loop below reads nothing and the dictionary ends up
        // empty.
        int nNum_1 = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
        
        // Clearing first makes a reload into a reused instance replace the old entries instead of
        // merging with them.
        lstUserItem.Clear();
        
        for (int i = 0; i < nNum_1; i++)
        {
            ushort usKey = Serializer.LoadUShort(stream);
            USER_ITEM obj = new USER_ITEM(); 
            Serializer.LoadMessage(stream, obj);
            // Dictionary.Add throws ArgumentException if the stream repeats a key, leaving only
            // the entries read so far.
            lstUserItem.Add(usKey, obj);
        }
        int nNum_2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        
        // Cleared for the same reason as the dictionary. Duplicate codes are kept, since a List
        // accepts them.
        buyGameItemCodeList.Clear();
        
        for (int i = 0; i < nNum_2; i++)
        {
            ushort obj = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(obj);
        }
		isChargeHeartAndItem = Serializer.LoadBoolean(stream); 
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
	public long nTxId;
	public ushort nPlayStage;
	public ushort nPlayBonusLevel;
	public bool isComplete;
	public uint nScore;
	public byte nMedal;
	/// <summary>
	/// GetLength and Save enumerate this without a null check, so it must stay non-null.
	/// </summary>
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();
	public List<ushort> buyGameItemCodeList = new List<ushort>();
    public bool isChargeHeartAndItem;
	// Constructors

	public REQ_V120_PlayBonusLevelResult() 
	{ 
		this.bSubMessageFlag = false;
	}
}
