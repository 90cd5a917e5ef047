//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Result of a ruby goods purchase: a signed error code followed by three unsigned counts.
/// GetLength, Save and Load lay these out the same way after the optional identifier.
/// </summary>
public sealed class RES_BuyRubyGoodsInShop : XDR.IMessage
{
    public const int nMsgID = (int)0x0353228a;

    private bool bSubMessageFlag;
    /// <summary>
    /// Signed, unlike the counts after it, so it is written with SaveInt and read with LoadInt.
    /// </summary>
    public int nErrCode;
    public uint nRuby;
    public uint nItemCount;
    public uint nBuyItemCount;

    public RES_BuyRubyGoodsInShop()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_BuyRubyGoodsInShop";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);
        // The three counts use the uint length, matching the SaveUInt and LoadUInt calls below.
        nLength += XDR.Translator.Serializer.GetUIntLength(nRuby);
        nLength += XDR.Translator.Serializer.GetUIntLength(nItemCount);
        nLength += XDR.Translator.Serializer.GetUIntLength(nBuyItemCount);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveInt(stream, nErrCode);
        XDR.Translator.Serializer.SaveUInt(stream, nRuby);
        XDR.Translator.Serializer.SaveUInt(stream, nItemCount);
        XDR.Translator.Serializer.SaveUInt(stream, nBuyItemCount);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // The identifier comes from the stream in network byte order and is converted back
            // before comparing.
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("RES_BuyRubyGoodsInShop.Load() - Invalid message identifier");
            }
        }
        // Fields are read in the order Save wrote them; swapping two uint reads would raise no
        // error but would put values in the wrong fields.
        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        nRuby = XDR.Translator.Serializer.LoadUInt(stream);
        nItemCount = XDR.Translator.Serializer.LoadUInt(stream);
        nBuyItemCount = XDR.Translator.Serializer.LoadUInt(stream);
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
