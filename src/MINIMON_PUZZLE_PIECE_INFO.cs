/*
 * Serializes an unsigned int, two ints and a boolean (appearLevel, minimonId, pieceNumber and
 * bGet) as one XDR message. appearLevel goes through the UInt helpers while the other numbers use
 * the Int helpers, so changing a field's C# type also means switching its Get, Save and Load calls
 * to the matching helpers. The sub-message flag alone decides whether the constant identifier
 * heads the encoded data.
 */
using System;
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//POST_CMD_MINIMON_PUZZLE_PIECE_INFO	0x0130cf3a	19975994
public sealed class MINIMON_PUZZLE_PIECE_INFO : XDR.IMessage
{
	public const int						nMsgID = 19975994;
	private bool 				bSubMessageFlag = false;

	/// <summary>
	/// Declared UInt32, the only unsigned field here, so it can hold values above int.MaxValue that
	/// the int fields cannot.
	/// </summary>
	public UInt32 appearLevel;
	public int minimonId;
	public int pieceNumber;
	public bool bGet;

	public MINIMON_PUZZLE_PIECE_INFO()
	{
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "MINIMON_PUZZLE_PIECE_INFO";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += Translator.Serializer.GetUIntLength(appearLevel);
		nLength += Translator.Serializer.GetIntLength(minimonId);
		nLength += Translator.Serializer.GetIntLength(pieceNumber);
		nLength += Translator.Serializer.GetBooleanLength(bGet);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Save message identifier.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveUInt(stream, appearLevel);
		Translator.Serializer.SaveInt(stream, minimonId);
		Translator.Serializer.SaveInt(stream, pieceNumber);
		Translator.Serializer.SaveBoolean(stream, bGet);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int realMsgID;

			// Read message identifier and check whether it's a valid one.
			realMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// A mismatch means the stream holds a different message or is out of step; the
			// exception stops Load before any field is overwritten.
			if (realMsgID != nMsgID)
			{
				throw new XDR.XDRException("MINIMON_PUZZLE_PIECE_INFO.Load() - Invalid message identifier");
			}
		}

		appearLevel = Translator.Serializer.LoadUInt(stream);
		minimonId = Translator.Serializer.LoadInt(stream);
		pieceNumber = Translator.Serializer.LoadInt(stream);
		bGet = Translator.Serializer.LoadBoolean(stream);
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
