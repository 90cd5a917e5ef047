using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

public sealed class RES_V230_MinmonSkillActivatedNotify : IMessage
{
    public const Int32 nMsgID = 208094778;

    public override Int32 GetID() { return nMsgID; }
    public override String GetName() { return "RES_V230_MinmonSkillActivatedNotify"; }

    public Int32 minimonId;
    /// <summary>
    /// Initialized so Save and GetLength can read Count on a fresh instance; assigning null would
    /// make both of them throw.
    /// </summary>
    public List<Int32> skillIds = new List<Int32>();

	public RES_V230_MinmonSkillActivatedNotify() : base()
	{
        this.bSubMessageFlag = false;
	}

	public override Int32 GetLength()
	{
        Int32 nLength = 0;
        if(!bSubMessageFlag) nLength += Serializer.GetIntLength(nMsgID);

        nLength += Serializer.GetIntLength(minimonId);
        // The count prefix is a raw 4-byte Int32, hence sizeof. For three skills the total is the
        // identifier, minimonId, 4, and three GetIntLength results.
        nLength += sizeof(Int32);
        foreach(var element in skillIds)
        {
            nLength += Serializer.GetIntLength(element);
        }

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
        if(!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveInt(stream, minimonId);
        stream.Write(IPAddress.HostToNetworkOrder(skillIds.Count));
        foreach(var element in skillIds)
        {
            Serializer.SaveInt(stream, element);
        }
	}

	public override void Load(BinaryReader stream)
	{
        if(!bSubMessageFlag)
        {
            Int32 nMsg = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(nMsg != nMsgID) throw new XDRException("RES_V230_MinmonSkillActivatedNotify.Load() - Invalid message identifier");
        }

        this.minimonId = Serializer.LoadInt(stream);
        // Clearing first makes Load replace any skills left from an earlier use of this instance,
        // instead of appending to them.
        this.skillIds.Clear();
        Int32 _nSkillIdsElementCount1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A count of zero or less skips the loop and leaves the list empty.
        for(Int32 i=0; i < _nSkillIdsElementCount1; ++i)
        {
            Int32 element = Serializer.LoadInt(stream);
            this.skillIds.Add(element);
        }
	}

    public override void SetSubMessageFlag(Boolean bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override Boolean GetSubMessageFlag() { return this.bSubMessageFlag; }
    private Boolean bSubMessageFlag;
}
