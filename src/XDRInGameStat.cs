/*
 * Packs sixteen UInt32 counters into one XDR message, all sized, written and read with the
 * unsigned-int helpers. GetLength, Save and Load each list the sixteen fields in the same order,
 * yellow first and flowerxrainbow last. That order alone decides which number lands in which field
 * on the reading side, since no field names travel with the data. The sub-message flag controls
 * whether the constant identifier leads the counters.
 */
using System;
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

public sealed class XDRInGameStat : XDR.IMessage
{
	public const int	nMsgID = 213378554;
	/// <summary>
	/// False by default, so a freshly created instance writes the identifier before its counters.
	/// </summary>
	private bool 		bSubMessageFlag = false;
	
	public UInt32	yellow;
	public UInt32	brown;
	public UInt32	green;
	public UInt32	blue;
	public UInt32	white;
	public UInt32	pink;
	public UInt32	red;
	public UInt32	stripe;
	public UInt32	flower;
	public UInt32	rainbow;
	public UInt32	stripexstripe;
	public UInt32	flowerxflower;
	public UInt32	rainbowxrainbow;
	public UInt32	stripexflower;
	public UInt32	stripexrainbow;
	public UInt32	flowerxrainbow;
	
	public XDRInGameStat()
	{
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRInGameStat";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		// With the flag clear the total is the identifier size plus sixteen GetUIntLength terms;
		// with it set, just the sixteen.
		nLength += Translator.Serializer.GetUIntLength(yellow);
		nLength += Translator.Serializer.GetUIntLength(brown);
		nLength += Translator.Serializer.GetUIntLength(green);
		nLength += Translator.Serializer.GetUIntLength(blue);
		nLength += Translator.Serializer.GetUIntLength(white);
		nLength += Translator.Serializer.GetUIntLength(pink);
		nLength += Translator.Serializer.GetUIntLength(red);
		nLength += Translator.Serializer.GetUIntLength(stripe);
		nLength += Translator.Serializer.GetUIntLength(flower);
		nLength += Translator.Serializer.GetUIntLength(rainbow);
		nLength += Translator.Serializer.GetUIntLength(stripexstripe);
		nLength += Translator.Serializer.GetUIntLength(flowerxflower);
		nLength += Translator.Serializer.GetUIntLength(rainbowxrainbow);
		nLength += Translator.Serializer.GetUIntLength(stripexflower);
		nLength += Translator.Serializer.GetUIntLength(stripexrainbow);
		nLength += Translator.Serializer.GetUIntLength(flowerxrainbow);
		
		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Save message identifier.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		// Every field has the same type and nothing marks where one ends. Swapping two lines here
		// without swapping them in Load and GetLength would silently exchange those two counters
		// on the reading side.
		Translator.Serializer.SaveUInt(stream, yellow);
		Translator.Serializer.SaveUInt(stream, brown);
		Translator.Serializer.SaveUInt(stream, green);
		Translator.Serializer.SaveUInt(stream, blue);
		Translator.Serializer.SaveUInt(stream, white);
		Translator.Serializer.SaveUInt(stream, pink);
		Translator.Serializer.SaveUInt(stream, red);
		Translator.Serializer.SaveUInt(stream, stripe);
		Translator.Serializer.SaveUInt(stream, flower);
		Translator.Serializer.SaveUInt(stream, rainbow);
		Translator.Serializer.SaveUInt(stream, stripexstripe);
		Translator.Serializer.SaveUInt(stream, flowerxflower);
		Translator.Serializer.SaveUInt(stream, rainbowxrainbow);
		Translator.Serializer.SaveUInt(stream, stripexflower);
		Translator.Serializer.SaveUInt(stream, stripexrainbow);
		Translator.Serializer.SaveUInt(stream, flowerxrainbow);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int realMsgID;

			// Read message identifier and check whether it's a valid one.
			realMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// The check covers only the identifier. The sixteen values that follow are accepted as
			// read, with no range or consistency test between them.
			if (realMsgID != nMsgID)
			{
				throw new XDR.XDRException("XDRInGameStat.Load() - Invalid message identifier");
			}
		}

		// Fields are assigned one at a time as they are read. If LoadUInt throws part way through,
		// the earlier fields stay updated and the later ones keep their old values.
		yellow		= Translator.Serializer.LoadUInt(stream);
		brown		= Translator.Serializer.LoadUInt(stream);
		green		= Translator.Serializer.LoadUInt(stream);
		blue		= Translator.Serializer.LoadUInt(stream);
		white		= Translator.Serializer.LoadUInt(stream);
		pink		= Translator.Serializer.LoadUInt(stream);
		red			= Translator.Serializer.LoadUInt(stream);
		stripe		= Translator.Serializer.LoadUInt(stream);
		flower		= Translator.Serializer.LoadUInt(stream);
		rainbow		= Translator.Serializer.LoadUInt(stream);
		stripexstripe	= Translator.Serializer.LoadUInt(stream);
		flowerxflower	= Translator.Serializer.LoadUInt(stream);
		rainbowxrainbow	= Translator.Serializer.LoadUInt(stream);
		stripexflower	= Translator.Serializer.LoadUInt(stream);
		stripexrainbow 	= Translator.Serializer.LoadUInt(stream);
		flowerxrainbow 	= Translator.Serializer.LoadUInt(stream);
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
