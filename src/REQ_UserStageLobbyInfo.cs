/*
 * Serializes a lobby-info request that holds a user number plus a minimum and a maximum stage
 * level, optionally preceded by the message identifier. It has no collections, so its length is
 * just the header (when it is not a sub-message) plus the three scalar fields. Save and Load write
 * and read those fields in the same order.
 */
using System.IO;
using System.Net;
using XDR.Translator;
using XDR;

public sealed class REQ_UserStageLobbyInfo : XDR.IMessage
{
  public const int nMsgID = 158909562;

  private bool bSubMessageFlag = false;

  public long userNo;
  public ushort nMinStageLevel;
  public ushort nMaxStageLevel;
  public REQ_UserStageLobbyInfo()
  {
  }
	public override int GetID()
	{
		return nMsgID;
	}

	public override string GetName()
	{
		return "REQ_UserStageLobbyInfo";
	}
	public override int GetLength()
    {
        int nLen = 0;
        if(this.bSubMessageFlag==false)
    	    nLen += Serializer.GetIntLength(nMsgID);
	    nLen += Serializer.GetLongLength(userNo);
	    nLen += Serializer.GetUShortLength(nMinStageLevel);
	    nLen += Serializer.GetUShortLength(nMaxStageLevel);
	    return nLen;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if(this.bSubMessageFlag==false)
		    stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, userNo);
        Serializer.SaveUShort(stream, nMinStageLevel);
        Serializer.SaveUShort(stream, nMaxStageLevel);
    }
    /// <summary>
    /// Nothing here checks that nMinStageLevel is at most nMaxStageLevel; the values are stored as
    /// read.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if(this.bSubMessageFlag==false)
        {
		    int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		    // Throws XDRException when the leading Int32 differs from nMsgID. No field has been
		    // read at that point, so all of them keep their old values.
		    if(nMessageID!=nMsgID)
				throw new XDR.XDRException("REQ_UserStageLobbyInfo.Load() - Invalid message identifier");
		}
        userNo = Serializer.LoadLong(stream);
        nMinStageLevel = Serializer.LoadUShort(stream);
        nMaxStageLevel = Serializer.LoadUShort(stream);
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
