/*
 * Serializes a level-start request: an optional message identifier, the user number, the level,
 * and a count-prefixed list of ushort item codes. GetLength, Save and Load follow the same field
 * order. The sub-message flag controls whether the identifier is counted, written and verified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class REQ_PlayLevelStart : XDR.IMessage
{
  public const int nMsgID = 169947370;

  private bool bSubMessageFlag = false;

  public long nUserNo;
  public ushort nPlayLevel;
  public List<ushort> buyGameItemCodeList=new List<ushort>();
  public REQ_PlayLevelStart()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_PlayLevelStart";
	}
	public override int GetLength()
    {
        int nLen = 0;
        if(this.bSubMessageFlag==false)
    	    nLen += Serializer.GetIntLength(nMsgID);
	    nLen += Serializer.GetLongLength(nUserNo);
	    nLen += Serializer.GetUShortLength(nPlayLevel);
	    // Four bytes for the Int32 count prefix, then one ushort per code. For three codes, the
	    // list part is the prefix plus three ushort lengths.
	    nLen += 4;
	    foreach(ushort oItem in buyGameItemCodeList)
	    {
	        nLen += Serializer.GetUShortLength(oItem);
	    }
	    return nLen;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if(this.bSubMessageFlag==false)
		    stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveUShort(stream, nPlayLevel);
        // List order is kept on the wire, so Load rebuilds the codes in the same sequence.
        // Duplicate codes stay as separate entries.
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
	    foreach(ushort oItem in buyGameItemCodeList)
	    {
            Serializer.SaveUShort(stream, oItem);
	    }
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if(this.bSubMessageFlag==false)
        {
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("REQ_PlayLevelStart.Load() - Invalid message identifier");
		}
        nUserNo = Serializer.LoadLong(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        // Cleared before reading, so a reused instance holds only the codes from this stream.
        buyGameItemCodeList.Clear();
        int _buyGameItemCodeListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero or negative count skips the loop and leaves the list empty.
        for(int i=0; i<_buyGameItemCodeListCount;i++)
	    {
            ushort value = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(value);
        }
    }
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
	    this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
	    return (bSubMessageFlag);
	}
}
