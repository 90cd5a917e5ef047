/*
 * Serializes four ints followed by a UTF-8 string (id, itemId, itemCount, consumeRuby and
 * billingCode) as one XDR message. GetLength predicts the byte count Save will produce, and Load
 * reads the same sequence back, so the three methods must list the fields in one order and with
 * one type each. When the sub-message flag is false the message starts with its identifier, which
 * Load checks. When it is true, the identifier is neither counted, written nor read.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x0c1d963a/203265594
public sealed class ItemGoodsData : XDR.IMessage
{
	public const int	nMsgID = 203265594;
	private bool bSubMessageFlag = false;

	public int id; //INT
	public int itemId; //INT
	public int itemCount; //INT
	public int consumeRuby; //INT
	public string billingCode; //STRING

	public ItemGoodsData()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "ItemGoodsData";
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
		nLength += Translator.Serializer.GetIntLength(itemId);
		nLength += Translator.Serializer.GetIntLength(itemCount);
		nLength += Translator.Serializer.GetIntLength(consumeRuby);
		nLength += Translator.Serializer.GetStringLength(billingCode, "utf-8");
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveInt(stream, id);
		Translator.Serializer.SaveInt(stream, itemId);
		Translator.Serializer.SaveInt(stream, itemCount);
		Translator.Serializer.SaveInt(stream, consumeRuby);
		Translator.Serializer.SaveString(stream, billingCode, "utf-8");
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// The identifier is read as a raw int32 and converted with NetworkToHostOrder, the
			// inverse of the HostToNetworkOrder call in Save; a mismatch throws, with those four
			// bytes already consumed from the stream.
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("ItemGoodsData.Load() - Invalid message identifier");
			}
		}

		id = Translator.Serializer.LoadInt(stream);
		itemId = Translator.Serializer.LoadInt(stream);
		itemCount = Translator.Serializer.LoadInt(stream);
		consumeRuby = Translator.Serializer.LoadInt(stream);
		billingCode = Translator.Serializer.LoadString(stream, "utf-8");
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
