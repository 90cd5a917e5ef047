/*
 * Serializes an extended level-result request. It carries every field of REQ_PlayLevelResult in
 * the same order, then appends a count-prefixed list of ushort item codes and one more flag.
 * Because the extra fields come last, the bytes after the header begin with the same layout as the
 * shorter message. The two messages still have different identifiers, and each Load rejects the
 * other's header. GetLength, Save and Load must keep an identical order, and the sub-message flag
 * decides whether the identifier header is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class REQ_V1_PlayLevelResult : XDR.IMessage
{
  public const int nMsgID = 164037130;

  private bool bSubMessageFlag = false;

  public long nUserNo;
  public long nTxId;
  public ushort nPlayStage;
  public ushort nPlayLevel;
  public bool isComplete;
  public bool isLastLevel;
  public uint nScore;
  public byte nMedal;
  public Dictionary<ushort,USER_ITEM> lstUserItem=new Dictionary<ushort,USER_ITEM>();
  /// <summary>
  /// Both collections are created with the instance, so serialization never meets null. Load clears
  /// and refills them in place.
  /// </summary>
  public List<ushort> buyGameItemCodeList=new List<ushort>();
  public bool isChargeHeartAndItem;
  public REQ_V1_PlayLevelResult()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_V1_PlayLevelResult";
	}
	public override int GetLength()
    {
        int nLen = 0;
        if(this.bSubMessageFlag==false)
    	    nLen += Serializer.GetIntLength(nMsgID);
	    nLen += Serializer.GetLongLength(nUserNo);
	    nLen += Serializer.GetLongLength(nTxId);
	    nLen += Serializer.GetUShortLength(nPlayStage);
	    nLen += Serializer.GetUShortLength(nPlayLevel);
	    nLen += Serializer.GetBooleanLength(isComplete);
	    nLen += Serializer.GetBooleanLength(isLastLevel);
	    nLen += Serializer.GetUIntLength(nScore);
	    nLen += Serializer.GetByteLength(nMedal);
	    // The first four-byte count prefix, for the item map.
	    nLen += 4;
	    foreach(KeyValuePair<ushort,USER_ITEM> oItem in lstUserItem)
	    {
	        nLen += Serializer.GetUShortLength(oItem.Key);
            nLen += Serializer.GetMessageLength(oItem.Value);
	    }
	    // The second four-byte count prefix, for the code list. With an empty map and an empty
	    // list, the two prefixes still add eight bytes.
	    nLen += 4;
	    foreach(ushort oItem in buyGameItemCodeList)
	    {
	        nLen += Serializer.GetUShortLength(oItem);
	    }
	    nLen += Serializer.GetBooleanLength(isChargeHeartAndItem);
	    return nLen;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if(this.bSubMessageFlag==false)
		    stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveLong(stream, nTxId);
        Serializer.SaveUShort(stream, nPlayStage);
        Serializer.SaveUShort(stream, nPlayLevel);
        Serializer.SaveBoolean(stream, isComplete);
        Serializer.SaveBoolean(stream, isLastLevel);
        Serializer.SaveUInt(stream, nScore);
        Serializer.SaveByte(stream, nMedal);
        // Each collection gets its own big-endian Int32 count, written directly to the stream
        // ahead of its entries.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach(KeyValuePair<ushort,USER_ITEM> oItem in lstUserItem)
	    {
            Serializer.SaveUShort(stream, oItem.Key);
            Serializer.SaveMessage(stream, oItem.Value);
            
	    }
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach(ushort oItem in buyGameItemCodeList)
	    {
            Serializer.SaveUShort(stream, oItem);
	    }
        // Written last, after both collections, so Load must read both collections in full before
        // it can reach this flag.
        Serializer.SaveBoolean(stream, isChargeHeartAndItem);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if(this.bSubMessageFlag==false)
        {
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("REQ_V1_PlayLevelResult.Load() - Invalid message identifier");
		}
        nUserNo = Serializer.LoadLong(stream);
        nTxId = Serializer.LoadLong(stream);
        nPlayStage = Serializer.LoadUShort(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        isComplete = Serializer.LoadBoolean(stream);
        isLastLevel = Serializer.LoadBoolean(stream);
        nScore = Serializer.LoadUInt(stream);
        nMedal = Serializer.LoadByte(stream);
        lstUserItem.Clear();
        int _lstUserItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i=0; i<_lstUserItemCount;i++)
	    {
            ushort key = Serializer.LoadUShort(stream);
            USER_ITEM obj = new USER_ITEM();
            Serializer.LoadMessage(stream, obj);
            // A repeated key makes Dictionary.Add throw, which stops the load before the code list
            // and the final flag are read.
            lstUserItem.Add(key,obj );
        }
        buyGameItemCodeList.Clear();
        int _buyGameItemCodeListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero or negative count skips the loop, leaving the list empty after the Clear above.
        for(int i=0; i<_buyGameItemCodeListCount;i++)
	    {
            ushort value = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(value);
        }
        isChargeHeartAndItem = Serializer.LoadBoolean(stream);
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
