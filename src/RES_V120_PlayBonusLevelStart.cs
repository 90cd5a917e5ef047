//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: RES_V120_PlayBonusLevelStart.cs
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
// RES_V120_PlayBonusLevelStart
//
//////////////////////////////////////////////////////////////////////////////
public sealed class RES_V120_PlayBonusLevelStart : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 56925562; 

	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "RES_V120_PlayBonusLevelStart";
	}

	/// <summary>
	/// Counts the optional ID, the error code, the transaction ID, the level, nRuby, both counted
	/// blocks and the two trailing uints, matching Save.
	/// </summary>
	public override int GetLength()  
	{ 
		int nLength = 0; 

		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	nLength += Serializer.GetIntLength(nErrCode); 
       	nLength += Serializer.GetLongLength(nTxId); 
       	nLength += Serializer.GetUShortLength(nPlayBonusLevel); 
       	nLength += Serializer.GetUIntLength(nRuby); 

       	// Four bytes for the code-list count. Here the code list comes before the item dictionary,
       	// so this count is the first of the two.
       	nLength += 4;
		
		// Each code adds one ushort length. For example, two codes give 4 plus two ushort lengths.
		foreach (ushort item in buyGameItemCodeList)
		{
            nLength += Serializer.GetUShortLength(item); 
		}

       	// A second four-byte count, for the dictionary that follows the codes.
       	nLength += 4;
		
		foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
		{
            // Each entry adds its ushort key length plus the nested USER_ITEM's message length.
            nLength += Serializer.GetUShortLength(pair.Key); 
            nLength += Serializer.GetMessageLength(pair.Value);
		}
        // The trailing uints are counted last because Save writes them after both blocks.
        nLength += Serializer.GetUIntLength(nTurn); 
       	nLength += Serializer.GetUIntLength(nMaxCategory); 

		return nLength; 
	} 

	/// <summary>
	/// Layout: an optional ID, error code, transaction ID, level, nRuby, the code list, the item
	/// dictionary, then nTurn and nMaxCategory. Load must read in this exact sequence.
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
		Serializer.SaveLong(stream, nTxId); 
		Serializer.SaveUShort(stream, nPlayBonusLevel); 
		Serializer.SaveUInt(stream, nRuby); 
        // The count goes out big-endian, so 3 becomes 00 00 00 03. The codes follow in list order.
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));

        foreach (ushort item in buyGameItemCodeList)
        {
            Serializer.SaveUShort(stream, item);
        }
        // The dictionary count follows the codes. Pairs are written key first, in the dictionary's
        // enumeration order.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));

        foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
        {
            Serializer.SaveUShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }
		
		// These come after both variable-length blocks, so their offset depends on how many codes
		// and entries precede them.
		Serializer.SaveUInt(stream, nTurn); 
		Serializer.SaveUInt(stream, nMaxCategory); 
	}

	/// <summary>
	/// An ID mismatch throws XDRException after four bytes are read and before any field is
	/// assigned.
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

				throw new XDRException("RES_V120_PlayBonusLevelStart.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nErrCode = Serializer.LoadInt(stream); 
		nTxId = Serializer.LoadLong(stream); 
		nPlayBonusLevel = Serializer.LoadUShort(stream); 
		nRuby = Serializer.LoadUInt(stream); 

        // A count of zero or less reads no codes, leaving the list empty after the Clear.
        int nNum_1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        
        // Cleared first, so a reused instance gets only the codes from this stream.
        buyGameItemCodeList.Clear();
        
        for (int i = 0; i < nNum_1; i++)
        {
            ushort obj = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(obj);
        }
        // This second count is read only after every code, matching the order in Save.
        int nNum_2 = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
        
        lstUserItem.Clear();
        
        for (int i = 0; i < nNum_2; i++)
        {
            // Each key is read before its value. A new USER_ITEM per entry keeps entries separate.
            ushort usKey = Serializer.LoadUShort(stream);
            USER_ITEM obj = new USER_ITEM(); 
            Serializer.LoadMessage(stream, obj);
            // Add throws ArgumentException if a key repeats, ending the load with the entries read
            // so far.
            lstUserItem.Add(usKey, obj);
        }
		// Read last. If either block was miscounted, these values come from the wrong bytes.
		nTurn = Serializer.LoadUInt(stream); 
		nMaxCategory = Serializer.LoadUInt(stream); 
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
	public long nTxId;
	public ushort nPlayBonusLevel;
	public uint nRuby;
	/// <summary>
	/// Both collections start empty. GetLength, Save and Load use them without null checks, so they
	/// must stay non-null.
	/// </summary>
	public List<ushort> buyGameItemCodeList = new List<ushort>();
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();
	public uint nTurn;
	public uint nMaxCategory;

	// Constructors

	public RES_V120_PlayBonusLevelStart() 
	{ 
		this.bSubMessageFlag = false;
	}
}
