//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: REQ_V120_PlayBonusLevelStart.cs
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
// REQ_V120_PlayBonusLevelStart
//
//////////////////////////////////////////////////////////////////////////////
public sealed class REQ_V120_PlayBonusLevelStart : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 210920346; 

	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "REQ_V120_PlayBonusLevelStart";
	}

	/// <summary>
	/// Counts the ID only when the sub-message flag is clear. It then adds the user number, the
	/// level, a four-byte count and each code's ushort length, matching Save's order.
	/// </summary>
	public override int GetLength()  
	{ 
		int nLength = 0; 

		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	nLength += Serializer.GetLongLength(nUserNo); 
       	nLength += Serializer.GetUShortLength(nPlayBonusLevel); 

       	// BinaryWriter.Write(int) in Save always emits four bytes, so even an empty list adds 4
       	// here.
       	nLength += 4;
		
		foreach (ushort item in buyGameItemCodeList)
		{
            nLength += Serializer.GetUShortLength(item); 
		}

		return nLength; 
	} 

	/// <summary>
	/// Layout: an optional ID, the user number, the level, a count, then the codes in list order.
	/// Load reads the same sequence.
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
		Serializer.SaveUShort(stream, nPlayBonusLevel); 
        // The count is converted to big-endian, and Load's NetworkToHostOrder restores it. The
        // codes follow in list order, duplicates included.
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));

        foreach (ushort item in buyGameItemCodeList)
        {
            Serializer.SaveUShort(stream, item);
        }
	}

	/// <summary>
	/// On a mismatched ID, XDRException is thrown after the ID's four bytes are read and before any
	/// field is assigned.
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

				throw new XDRException("REQ_V120_PlayBonusLevelStart.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		nUserNo = Serializer.LoadLong(stream); 
		nPlayBonusLevel = Serializer.LoadUShort(stream); 

        // A count of zero or less reads no codes, so the list stays empty after the Clear below.
        int nNum_1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        
        // Cleared before filling, so loading into a reused instance does not append to earlier
        // codes.
        buyGameItemCodeList.Clear();
        
        for (int i = 0; i < nNum_1; i++)
        {
            ushort obj = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(obj);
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

	public long nUserNo;
	public ushort nPlayBonusLevel;
	/// <summary>
	/// GetLength, Save and Load all use this without a null check, so it must not be replaced with
	/// null.
	/// </summary>
	public List<ushort> buyGameItemCodeList = new List<ushort>();

	// Constructors

	public REQ_V120_PlayBonusLevelStart() 
	{ 
		this.bSubMessageFlag = false;
	}
}
