/*
 * Describes a message of a UTF-8 string, two ints and a nested LOBBY_PROFILE_MINIMON_INFO,
 * processed in the order mid, level, goldMedalCount, minimonInfo. GetLength sums the size of each
 * part, Save writes them and Load reads them. The nested message goes through the serializer's
 * GetMessageLength, SaveMessage and LoadMessage helpers at the same position in all three methods.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x061e912a/102666538
public sealed class LOBBY_PROFILE_USER_INFO : XDR.IMessage
{
	public const int	nMsgID = 102666538;
	private bool bSubMessageFlag = false;

	public string mid; //STRING
	public int level; //INT
	public int goldMedalCount; //INT
	/// <summary>
	/// Initialized here so the nested message exists before the first GetLength, Save or Load. Load
	/// passes this same object to LoadMessage rather than assigning a new one, so the field keeps
	/// its reference across loads.
	/// </summary>
	public LOBBY_PROFILE_MINIMON_INFO minimonInfo = new LOBBY_PROFILE_MINIMON_INFO(); //MESSAGE

	public LOBBY_PROFILE_USER_INFO()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "LOBBY_PROFILE_USER_INFO";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		// The string comes first, so the ints that follow start at an offset that depends on the
		// encoded length of mid.
		nLength += Translator.Serializer.GetStringLength(mid, "utf-8");
		nLength += Translator.Serializer.GetIntLength(level);
		nLength += Translator.Serializer.GetIntLength(goldMedalCount);
		nLength += Translator.Serializer.GetMessageLength(minimonInfo);
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveString(stream, mid, "utf-8");
		Translator.Serializer.SaveInt(stream, level);
		Translator.Serializer.SaveInt(stream, goldMedalCount);
		Translator.Serializer.SaveMessage(stream, minimonInfo);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("LOBBY_PROFILE_USER_INFO.Load() - Invalid message identifier");
			}
		}

		mid = Translator.Serializer.LoadString(stream, "utf-8");
		level = Translator.Serializer.LoadInt(stream);
		goldMedalCount = Translator.Serializer.LoadInt(stream);
		Translator.Serializer.LoadMessage(stream, minimonInfo);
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
