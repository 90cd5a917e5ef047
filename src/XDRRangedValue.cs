/*
 * Carries a pair of ints, upper then lower, as one XDR message, with an identifier header that the
 * sub-message flag can turn off. GetLength, Save and Load all handle upper before lower. The
 * reading side gets each value back in its own field only while that order matches.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x0c55ce7a/206950010
public sealed class XDRRangedValue : XDR.IMessage
{
	public const int	nMsgID = 206950010;
	private bool bSubMessageFlag = false;

	/// <summary>
	/// Nothing in this class compares upper with lower; whatever pair is assigned is handed to the
	/// serializer as is, in this order.
	/// </summary>
	public int upper; //INT
	public int lower; //INT

	public XDRRangedValue()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRRangedValue";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += Translator.Serializer.GetIntLength(upper);
		nLength += Translator.Serializer.GetIntLength(lower);
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveInt(stream, upper);
		Translator.Serializer.SaveInt(stream, lower);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("XDRRangedValue.Load() - Invalid message identifier");
			}
		}

		upper = Translator.Serializer.LoadInt(stream);
		lower = Translator.Serializer.LoadInt(stream);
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
