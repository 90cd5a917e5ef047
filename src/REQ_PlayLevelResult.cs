/*
 * Serializes a level-result request to and from a binary stream in a fixed order: an optional
 * message identifier, user number, transaction id, stage, level, two flags, score, medal, then a
 * count-prefixed map of items keyed by ushort. GetLength, Save and Load walk the fields in the
 * same order, so a field added to one must be added at the same position in the other two. The
 * private sub-message flag, set through SetSubMessageFlag, decides whether the identifier header
 * is counted, written and checked. Writer and reader must agree on that flag, or every later field
 * is read from the wrong offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class REQ_PlayLevelResult : XDR.IMessage
{
  public const int nMsgID = 121033866;

  /// <summary>
  /// When true, the identifier header is left out entirely. It defaults to false, so a standalone
  /// message carries the header.
  /// </summary>
  private bool bSubMessageFlag = false;

  public long nUserNo;
  public long nTxId;
  public ushort nPlayStage;
  public ushort nPlayLevel;
  public bool isComplete;
  public bool isLastLevel;
  public uint nScore;
  public byte nMedal;
  /// <summary>
  /// Created with the instance, so Save and GetLength never see a null map. Load clears and refills
  /// this same instance rather than replacing it.
  /// </summary>
  public Dictionary<ushort,USER_ITEM> lstUserItem=new Dictionary<ushort,USER_ITEM>();
  public REQ_PlayLevelResult()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_PlayLevelResult";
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
	    // A fixed four bytes for the entry count, matching the Int32 that Save writes with
	    // stream.Write. Each entry then adds its key plus the nested item's length.
	    nLen += 4;
	    foreach(KeyValuePair<ushort,USER_ITEM> oItem in lstUserItem)
	    {
	        nLen += Serializer.GetUShortLength(oItem.Key);
            nLen += Serializer.GetMessageLength(oItem.Value);
	    }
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
        // The count is converted to network byte order here directly, unlike the scalar fields,
        // which go through Serializer. Load reverses it with NetworkToHostOrder.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
	    foreach(KeyValuePair<ushort,USER_ITEM> oItem in lstUserItem)
	    {
            Serializer.SaveUShort(stream, oItem.Key);
            Serializer.SaveMessage(stream, oItem.Value);
            
	    }
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if(this.bSubMessageFlag==false)
        {
		    // A header mismatch throws before any field is read, so a stream holding a different
		    // message type fails at once instead of filling the fields with misread data.
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("REQ_PlayLevelResult.Load() - Invalid message identifier");
		}
        nUserNo = Serializer.LoadLong(stream);
        nTxId = Serializer.LoadLong(stream);
        nPlayStage = Serializer.LoadUShort(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        isComplete = Serializer.LoadBoolean(stream);
        isLastLevel = Serializer.LoadBoolean(stream);
        nScore = Serializer.LoadUInt(stream);
        nMedal = Serializer.LoadByte(stream);
        // Clearing first lets one instance be reused across loads without mixing old entries with
        // new ones.
        lstUserItem.Clear();
        int _lstUserItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero or negative count skips the loop and leaves the map empty.
        for(int i=0; i<_lstUserItemCount;i++)
	    {
            ushort key = Serializer.LoadUShort(stream);
            USER_ITEM obj = new USER_ITEM();
            Serializer.LoadMessage(stream, obj);
            // Dictionary.Add throws on a repeated key. A stream that carries the same key twice
            // therefore aborts the load partway, after the earlier fields have already been
            // overwritten.
            lstUserItem.Add(key,obj );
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
