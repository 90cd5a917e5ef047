/*
 * Defines a message of four int fields that can be sized, written to a BinaryWriter and read back
 * from a BinaryReader through the XDR serializer helpers. GetLength, Save and Load visit the
 * fields in one order (id, heartType, value, price), and that shared order is the wire layout, so
 * a change to one method must be made in all three. A standalone message is prefixed with its
 * constant identifier. Setting the sub-message flag drops that prefix in all three methods at
 * once.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x02c820da/46670042
public sealed class HeartGoodsData : XDR.IMessage
{
	public const int	nMsgID = 46670042;
	/// <summary>
	/// False by default, so a new instance writes and expects the identifier header until
	/// SetSubMessageFlag(true) is called.
	/// </summary>
	private bool bSubMessageFlag = false;

	public int id; //INT
	public int heartType; //INT
	public int value; //INT
	public int price; //INT

	public HeartGoodsData()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "HeartGoodsData";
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
		nLength += Translator.Serializer.GetIntLength(heartType);
		nLength += Translator.Serializer.GetIntLength(value);
		nLength += Translator.Serializer.GetIntLength(price);
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveInt(stream, id);
		Translator.Serializer.SaveInt(stream, heartType);
		Translator.Serializer.SaveInt(stream, value);
		Translator.Serializer.SaveInt(stream, price);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("HeartGoodsData.Load() - Invalid message identifier");
			}
		}

		id = Translator.Serializer.LoadInt(stream);
		heartType = Translator.Serializer.LoadInt(stream);
		value = Translator.Serializer.LoadInt(stream);
		price = Translator.Serializer.LoadInt(stream);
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
