//////////////////////////////////////////////////////////////////////////////
// XML Data Protocol 3.0.0 - Generated automatically, don't modify!
//
// File: REQ_UseGameItem.cs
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
// REQ_UseGameItem
//
//////////////////////////////////////////////////////////////////////////////
public sealed class REQ_UseGameItem : XDR.IMessage
{
	// IMessage Members

	public const int nMsgID = 257464138; 

	/// <summary>
	/// Each message carries its own identifier, and Load compares the first int against it to
	/// reject data meant for another message type.
	/// </summary>
	public override int GetID()      
	{
		return nMsgID;
	}

	public override string GetName() 
	{
		return "REQ_UseGameItem";
	}

	public override int GetLength()  
	{ 
		int nLength = 0; 

		// A sub-message is embedded in another message without its own identifier, so the 4-byte
		// ID is counted only for a top-level message.
		if (!bSubMessageFlag)  
  			nLength += Serializer.GetIntLength(nMsgID); 

       	// The field order in GetLength, Save and Load must stay the same, or the reported length
       	// and the stream position drift apart.
       	nLength += Serializer.GetLongLength(userNo); 
       	nLength += Serializer.GetUShortLength(nItemType); 
       	nLength += Serializer.GetUShortLength(nUseItemCount); 

		return nLength; 
	} 

	public override void Save(System.IO.BinaryWriter stream) 
	{
		// The identifier is written in network byte order, and Load converts it back with
		// NetworkToHostOrder.
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 먼저 메시지 식별자를 보낸다. 

			stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
		}

		// (Step 2) 그 다음 필드 타입에 맞는 Serialize() 함수를 호출한다. 

		Serializer.SaveLong(stream, userNo);
		Serializer.SaveUShort(stream, nItemType);
		Serializer.SaveUShort(stream, nUseItemCount);   // 사용 개수
	}

	public override void Load(System.IO.BinaryReader stream) 
	{ 
		if (!bSubMessageFlag) 
		{ 
			// (Step 1) 메시지 식별자 다음에 메시지가 와야 한다. 

			int nThisMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); 

			// A mismatch means the stream holds a different message; nothing is read past the
			// identifier before the exception.
			if (nThisMsgID != nMsgID) 
			{ 
				// (Step 2) 식별자가 일치하지 않으면 예외를 던진다. 

				throw new XDRException("REQ_UseGameItem.Load() - Invalid message identifier"); 
			} 
		} 

		// (Step 3) 식별자가 일치하면 필드 타입에 맞는 Deserialize() 함수를 	호출한다. 

		userNo = Serializer.LoadLong(stream);
		nItemType = Serializer.LoadUShort(stream);
		nUseItemCount = Serializer.LoadUShort(stream);
	}

	/// <summary>
	/// Set this before Save, Load or GetLength so that all three agree on whether the identifier is
	/// present.
	/// </summary>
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

	public long userNo;

	public ushort nItemType;

	public ushort nUseItemCount;

	// Constructors

	public REQ_UseGameItem() 
	{ 
		this.bSubMessageFlag = false;
	}
}
