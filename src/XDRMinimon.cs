/*
 * Serializes two ints and two longs (minimonDescriptorId, stackCount, lastSkillActivated and
 * expireDate) as one XDR message through the serializer's Int and Long helpers. GetLength, Save
 * and Load share that field order. The optional leading identifier is controlled by the
 * sub-message flag and checked by Load.
 */
using System.IO;
using System.Net;          //Network,LAN
using System.Net.Sockets;
using XDR;
using Translator = XDR.Translator;

//0x0a8e13aa/177083306
public sealed class XDRMinimon : XDR.IMessage
{
	public const int	nMsgID = 177083306;
	private bool bSubMessageFlag = false;

	public int minimonDescriptorId; //INT
	public int stackCount; //INT
	/// <summary>
	/// Declared long and handled with GetLongLength, SaveLong and LoadLong; changing its type means
	/// changing all three calls together so writer and reader stay in agreement.
	/// </summary>
	public long lastSkillActivated; //LONG
	public long expireDate; //LONG

	public XDRMinimon()
	{
		
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRMinimon";
	}

	// return the total number of bytes for this message.
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += Translator.Serializer.GetIntLength(minimonDescriptorId);
		nLength += Translator.Serializer.GetIntLength(stackCount);
		nLength += Translator.Serializer.GetLongLength(lastSkillActivated);
		nLength += Translator.Serializer.GetLongLength(expireDate);
		
		return nLength;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Translator.Serializer.SaveInt(stream, minimonDescriptorId);
		Translator.Serializer.SaveInt(stream, stackCount);
		Translator.Serializer.SaveLong(stream, lastSkillActivated);
		Translator.Serializer.SaveLong(stream, expireDate);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nRealMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			// A mismatch throws XDRException after ReadInt32 has taken four bytes, so the stream
			// position has already moved past the identifier.
			if (nRealMsgID != nMsgID)
			{
				throw new XDRException("XDRMinimon.Load() - Invalid message identifier");
			}
		}

		minimonDescriptorId = Translator.Serializer.LoadInt(stream);
		stackCount = Translator.Serializer.LoadInt(stream);
		lastSkillActivated = Translator.Serializer.LoadLong(stream);
		expireDate = Translator.Serializer.LoadLong(stream);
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
