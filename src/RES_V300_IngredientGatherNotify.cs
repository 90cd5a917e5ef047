//@@WSPROTO_START  
using System.Net;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// 식재료 한가지씩 채집을 할 때마다 notify를 통해 획득한 식재료  얻을 수 있는 식재료 정보를 클라이언트에 전달함
/// </summary>
public sealed class RES_V300_IngredientGatherNotify : XDR.IMessage
{
    /// <summary>
    /// Compared against the first int of the stream in Load unless the sub-message flag is set.
    /// </summary>
    public const int nMsgID = (int)0x0b5d640a;

    private bool bSubMessageFlag;
    public int resultCode;
    /// <summary>
    /// Created up front because Load fills this existing object rather than replacing it.
    /// </summary>
    public XDRFixedReward gathered = new XDRFixedReward();
    /// <summary>
    /// Unlike gathered, this list is emptied and rebuilt with new objects on each Load.
    /// </summary>
    public List<XDRFixedReward> possibleRewards = new List<XDRFixedReward>();

    public RES_V300_IngredientGatherNotify()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_V300_IngredientGatherNotify";
    }

    /// <summary>
    /// Adds the optional header, the result code, the nested gathered message, four bytes for the
    /// list count and each listed reward's length.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetIntLength(resultCode);
        nLength += XDR.Translator.Serializer.GetMessageLength(gathered);
        nLength += 4;     /* List<XDRFixedReward> possibleRewards Count */
        foreach (XDR.IMessage i in possibleRewards)
        {
            nLength += XDR.Translator.Serializer.GetMessageLength(i);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveInt(stream, resultCode);
        // The nested reward is written in place between the result code and the list count, so
        // Load must read it at the same point.
        XDR.Translator.Serializer.SaveMessage(stream, gathered);
        stream.Write(IPAddress.HostToNetworkOrder(possibleRewards.Count));
        foreach (XDR.IMessage i in possibleRewards)
        {
            XDR.Translator.Serializer.SaveMessage(stream, i);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("RES_V300_IngredientGatherNotify.Load() - Invalid message identifier");
            }
        }
        resultCode = XDR.Translator.Serializer.LoadInt(stream);
        // Loads into the existing gathered object, so a reference to it held elsewhere sees the
        // new values.
        XDR.Translator.Serializer.LoadMessage(stream, gathered);
        possibleRewards.Clear();

        // The count is read raw and converted from network order; a count of zero or less leaves
        // the list empty.
        int nlstpossibleRewardsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nlstpossibleRewardsCount; i++)
        {
            XDRFixedReward vi = new XDRFixedReward();
            XDR.Translator.Serializer.LoadMessage(stream, vi);
            possibleRewards.Add(vi);
        }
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
//@@WSPROTO_END
