//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: RES_UseGameItem.cs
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
// RES_UseGameItem
//
//////////////////////////////////////////////////////////////////////////////
public sealed class RES_UseGameItem : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 79983066; 

	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "RES_UseGameItem";
	}

	/// <summary>
	/// Counts the optional ID, the error code, the item type, a four-byte entry count, and each key
	/// plus nested USER_ITEM length. The order is the same as in Save.
	/// </summary>
	public override int GetLength()  
	{ 
		int nLength = 0; 

		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	nLength += Serializer.GetIntLength(nErrCode); 
        nLength += Serializer.GetUShortLength(nItemType); 
       	
       // Four bytes for the count that Save writes directly with BinaryWriter.Write(int).
       nLength += 4;
		
		// For example, two entries add 4 plus two ushort key lengths plus each USER_ITEM's
		// GetMessageLength.
		foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
		{
            nLength += Serializer.GetUShortLength(pair.Key); 
            nLength += Serializer.GetMessageLength(pair.Value);
		}

		return nLength; 
	} 

	/// <summary>
	/// The error code goes first and the item pairs last. Load depends on this exact order.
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
        Serializer.SaveUShort(stream, nItemType);
        
        // The count is sent big-endian ahead of the pairs so Load knows how many key/USER_ITEM
        // pairs to read.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));

        foreach (KeyValuePair<ushort, USER_ITEM> pair in lstUserItem)
        {
            Serializer.SaveUShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }
	}

	/// <summary>
	/// An ID mismatch throws XDRException before nErrCode or any later field changes. Otherwise the
	/// fields are read in Save's order.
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

				throw new XDRException("RES_UseGameItem.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nErrCode = Serializer.LoadInt(stream); 
        nItemType = Serializer.LoadUShort(stream);
        
        // A count of zero or less leaves the dictionary empty after the Clear below.
        int nNum_1 = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
        
        lstUserItem.Clear();
        
        for (int i = 0; i < nNum_1; i++)
        {
            // Each key is read before its value, mirroring Save. A new USER_ITEM is created per
            // entry, so entries never share one object.
            ushort usKey = Serializer.LoadUShort(stream);
            USER_ITEM obj = new USER_ITEM(); 
            Serializer.LoadMessage(stream, obj);
            // Add throws ArgumentException on a repeated key, leaving the dictionary holding only
            // the entries read before it.
            lstUserItem.Add(usKey, obj);
        }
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

	public ushort nItemType;
	/// <summary>
	/// Starts as an empty dictionary. GetLength and Save enumerate it directly, so it must not be
	/// set to null.
	/// </summary>
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();

	// Constructors

	public RES_UseGameItem() 
	{ 
		this.bSubMessageFlag = false;
	}
}
