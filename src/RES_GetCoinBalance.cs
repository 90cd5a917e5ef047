//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Balance reply with paid and free ruby amounts as 32-bit unsigned values and paid and free heart
/// amounts as 16-bit unsigned values. All three methods use the order paid ruby, free ruby, paid
/// heart, free heart.
/// </summary>
public sealed class RES_GetCoinBalance : XDR.IMessage
{
    public const int nMsgID = (int)0x00594a1a;

    private bool bSubMessageFlag;
    public uint nPaidRuby;
    public uint nFreeRuby;
    /// <summary>
    /// These are ushort, so the fields cannot hold a value above 65535.
    /// </summary>
    public ushort nPaidHeart;
    public ushort nFreeHeart;

    public RES_GetCoinBalance()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_GetCoinBalance";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetUIntLength(nPaidRuby);
        nLength += XDR.Translator.Serializer.GetUIntLength(nFreeRuby);
        // Heart values use the ushort size, not the uint size used for ruby; a type change must be
        // made here and in Save and Load together.
        nLength += XDR.Translator.Serializer.GetUShortLength(nPaidHeart);
        nLength += XDR.Translator.Serializer.GetUShortLength(nFreeHeart);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // Written after the optional identifier with no count or tag, so the reader relies
        // entirely on this fixed order.
        XDR.Translator.Serializer.SaveUInt(stream, nPaidRuby);
        XDR.Translator.Serializer.SaveUInt(stream, nFreeRuby);
        XDR.Translator.Serializer.SaveUShort(stream, nPaidHeart);
        XDR.Translator.Serializer.SaveUShort(stream, nFreeHeart);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("RES_GetCoinBalance.Load() - Invalid message identifier");
            }
        }
        // Reads the four amounts back in the order Save wrote them.
        nPaidRuby = XDR.Translator.Serializer.LoadUInt(stream);
        nFreeRuby = XDR.Translator.Serializer.LoadUInt(stream);
        nPaidHeart = XDR.Translator.Serializer.LoadUShort(stream);
        nFreeHeart = XDR.Translator.Serializer.LoadUShort(stream);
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
