/*
 * Carries two ints, a boolean and a UTF-8 string as one XDR message, with GetLength, Save and Load
 * walking id, usePosition, inventoryStackable and description in that fixed order. Save writes the
 * constant identifier first unless the sub-message flag is set. Load then reads four bytes back,
 * converts them from network order and throws XDRException on a mismatch before any field is
 * touched.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x02407bfa/37780474
public sealed class ItemData : XDR.IMessage
{
	public const int	nMsgID = 37780474;
	private bool bSubMessageFlag = false;

	public int id; //INT
	public int usePosition; //INT
	public bool inventoryStackable; //BOOLEAN
	public string description; //STRING

	public ItemData()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ItemData";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += Translator.Serializer.GetIntLength(id);
		nLength += Translator.Serializer.GetIntLength(usePosition);
		nLength += Translator.Serializer.GetBooleanLength(inventoryStackable);
		// The string size is computed with the same "utf-8" encoding name that Save and Load pass;
		// using a different name here would let the computed length disagree with the bytes
		// actually written.
		nLength += Translator.Serializer.GetStringLength(description, "utf-8");
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveInt(stream, id);
		Translator.Serializer.SaveInt(stream, usePosition);
		Translator.Serializer.SaveBoolean(stream, inventoryStackable);
		Translator.Serializer.SaveString(stream, description, "utf-8");
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("ItemData.Load() - Invalid message identifier");
			}
		}

		id = Translator.Serializer.LoadInt(stream);
		usePosition = Translator.Serializer.LoadInt(stream);
		inventoryStackable = Translator.Serializer.LoadBoolean(stream);
		description = Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};
