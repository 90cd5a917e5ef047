/*
 * Holds two ints and a boolean (id, stackCount and equipped) and moves them through the XDR
 * serializer in that order in GetLength, Save and Load. LOBBY_PROFILE_USER_INFO carries one
 * instance of this class as its minimonInfo field and hands it to the serializer's message
 * helpers, so changing this layout also changes what that message sizes, writes and reads.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x02c629ba/46541242
public sealed class LOBBY_PROFILE_MINIMON_INFO : XDR.IMessage
{
	public const int	nMsgID = 46541242;
	private bool bSubMessageFlag = false;

	public int id; //INT
	public int stackCount; //INT
	public bool equipped; //BOOLEAN

	public LOBBY_PROFILE_MINIMON_INFO()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "LOBBY_PROFILE_MINIMON_INFO";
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
		nLength += Translator.Serializer.GetIntLength(stackCount);
		nLength += Translator.Serializer.GetBooleanLength(equipped);
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveInt(stream, id);
		Translator.Serializer.SaveInt(stream, stackCount);
		Translator.Serializer.SaveBoolean(stream, equipped);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// This read only happens while the flag is false. With the flag set, the first value
			// read is id itself, so Load must run with the same flag value that Save used.
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("LOBBY_PROFILE_MINIMON_INFO.Load() - Invalid message identifier");
			}
		}

		id = Translator.Serializer.LoadInt(stream);
		stackCount = Translator.Serializer.LoadInt(stream);
		equipped = Translator.Serializer.LoadBoolean(stream);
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
