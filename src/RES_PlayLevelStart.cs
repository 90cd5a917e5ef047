/*
 * Serializes the server's reply to a level start. It holds an error code, transaction id, level,
 * heart count, remaining seconds and ruby amount, followed by a count-prefixed list of ushort item
 * codes and a count-prefixed map of items keyed by ushort. GetLength, Save and Load keep one field
 * order, with the list before the map. The sub-message flag decides whether the identifier header
 * is present, and Load clears each collection before refilling it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class RES_PlayLevelStart : XDR.IMessage
{
  public const int nMsgID = 108497722;

  private bool bSubMessageFlag = false;

  public int nErrCode;
  public long nTxId;
  public ushort nPlayLevel;
  public ushort nHeart;
  public ushort nRemainSec;
  public uint nRuby;
  public List<ushort> buyGameItemCodeList=new List<ushort>();
  public Dictionary<ushort,USER_ITEM> lstUserItem=new Dictionary<ushort,USER_ITEM>();
  public RES_PlayLevelStart()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "RES_PlayLevelStart";
	}
	public override int GetLength()
    {
        int nLen = 0;
        if(this.bSubMessageFlag==false)
    	    nLen += Serializer.GetIntLength(nMsgID);
	    nLen += Serializer.GetIntLength(nErrCode);
	    nLen += Serializer.GetLongLength(nTxId);
	    nLen += Serializer.GetUShortLength(nPlayLevel);
	    nLen += Serializer.GetUShortLength(nHeart);
	    nLen += Serializer.GetUShortLength(nRemainSec);
	    nLen += Serializer.GetUIntLength(nRuby);
	    // The count prefix for buyGameItemCodeList: four bytes, matching the Int32 that Save
	    // writes. For two codes, this part is four bytes plus two ushort lengths.
	    nLen += 4;
	    foreach(ushort oItem in buyGameItemCodeList)
	    {
	        nLen += Serializer.GetUShortLength(oItem);
	    }
	    // The second count prefix, for lstUserItem. Each entry adds a ushort key and the nested
	    // item's own length.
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
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveLong(stream, nTxId);
        Serializer.SaveUShort(stream, nPlayLevel);
        Serializer.SaveUShort(stream, nHeart);
        Serializer.SaveUShort(stream, nRemainSec);
        Serializer.SaveUInt(stream, nRuby);
        // The list's count and entries come before the map. Swapping these blocks here would need
        // the same swap in GetLength and Load.
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
	    foreach(ushort oItem in buyGameItemCodeList)
	    {
            Serializer.SaveUShort(stream, oItem);
	    }
        // Map entries are written in the dictionary's enumeration order, key first and then the
        // item.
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
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("RES_PlayLevelStart.Load() - Invalid message identifier");
		}
        // nErrCode is not inspected here; the remaining fields are parsed whatever it holds.
        nErrCode = Serializer.LoadInt(stream);
        nTxId = Serializer.LoadLong(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        nHeart = Serializer.LoadUShort(stream);
        nRemainSec = Serializer.LoadUShort(stream);
        nRuby = Serializer.LoadUInt(stream);
        buyGameItemCodeList.Clear();
        int _buyGameItemCodeListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i=0; i<_buyGameItemCodeListCount;i++)
	    {
            ushort value = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(value);
        }
        lstUserItem.Clear();
        int _lstUserItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero count leaves lstUserItem empty. A repeated key makes Dictionary.Add throw partway
        // through.
        for(int i=0; i<_lstUserItemCount;i++)
	    {
            ushort key = Serializer.LoadUShort(stream);
            // A fresh USER_ITEM is made for each entry and filled from the stream by
            // Serializer.LoadMessage.
            USER_ITEM obj = new USER_ITEM();
            Serializer.LoadMessage(stream, obj);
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
