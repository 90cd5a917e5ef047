//@@WSPROTO_START  
using System.Net;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// 식재료 채집 화면 진입 시 전송
/// </summary>
public sealed class RES_PossibleIngredientOnLevel : XDR.IMessage
{
    public const int nMsgID = (int)0x0bd5d4aa;

    private bool bSubMessageFlag;
    /// <summary>
    /// List of rewards, serialized as a four-byte count followed by each XDRFixedReward through the
    /// serializer's message routine.
    /// </summary>
    public List<XDRFixedReward> possibleRewards = new List<XDRFixedReward>();

    public RES_PossibleIngredientOnLevel()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_PossibleIngredientOnLevel";
    }

    /// <summary>
    /// Sums the optional header, four bytes for the count written by Save, and each reward's own
    /// length.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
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
        // The count is written in network byte order straight to the stream, not through the
        // serializer, so Load reads it with ReadInt32 and NetworkToHostOrder.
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
                throw new XDR.XDRException("RES_PossibleIngredientOnLevel.Load() - Invalid message identifier");
            }
        }
        // Clearing first means Load replaces the list rather than appending to entries from an
        // earlier load.
        possibleRewards.Clear();

        int nlstpossibleRewardsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A negative count skips the loop, giving an empty list without an error.
        for (int i = 0; i < nlstpossibleRewardsCount; i++)
        {
            // Each entry gets a new object, so rewards loaded earlier and held elsewhere are not
            // overwritten.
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
