/*
 * Moves a uint minimonId and a bool isRewarded through a binary stream in that order. They sit
 * behind the message ID in network byte order unless the sub-message flag is set. GetLength adds
 * up sizes for the same parts, and Load reads them back in the same sequence.
 */
using System.IO;
using System.Net;
using XDR;
using XDR.Translator;

public sealed class XDRMinimonAtlasInfo : XDR.IMessage
{
	public const int nMsgID = 27100954;

	private bool bSubMessageFlag;

	// definition
	public uint minimonId;
	public bool isRewarded;

	public XDRMinimonAtlasInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "XDRMinimonAtlasInfo";
	}

	public override int GetLength()
	{
		int n = 0;

		// Header
		if (!bSubMessageFlag)
		{
			n += Serializer.GetIntLength(nMsgID);
		}
		// minimonId
		n += Serializer.GetUIntLength(minimonId);
		// isRewarded
		n += Serializer.GetBooleanLength(isRewarded);

		return n;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// minimonId
		Serializer.SaveUInt(stream, minimonId);
		// isRewarded
		Serializer.SaveBoolean(stream, isRewarded);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The ID is read and compared before any field, so a stream carrying some other
			// message throws an XDRException and leaves minimonId and isRewarded unchanged.
			int nResponseID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nResponseID != nMsgID)
			{
				throw new XDRException("XDRMinimonAtlasInfo.Load() - Invalid message identifier");
			}
		}

		// minimonId
		minimonId = Serializer.LoadUInt(stream);
		// isRewarded
		isRewarded = Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
