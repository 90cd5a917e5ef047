//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Holds a user number and a goods number and converts them to and from a binary stream. Save and
/// Load handle the fields in the same order, and GetLength sums the size of what Save writes, so
/// all three must change together.
/// </summary>
public sealed class REQ_BuyRubyGoodsInShop : XDR.IMessage
{
    public const int nMsgID = (int)0x0ca5a11a;

    /// <summary>
    /// False by default, meaning the message carries its own identifier header. True skips that
    /// header in GetLength, Save and Load alike.
    /// </summary>
    private bool bSubMessageFlag;
    public long userNo;
    public uint nGoodsNo;

    public REQ_BuyRubyGoodsInShop()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "REQ_BuyRubyGoodsInShop";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetLongLength(userNo);
        nLength += XDR.Translator.Serializer.GetUIntLength(nGoodsNo);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            // HostToNetworkOrder puts the identifier in big-endian order before BinaryWriter
            // writes its four bytes.
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveLong(stream, userNo);
        XDR.Translator.Serializer.SaveUInt(stream, nGoodsNo);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatch throws before any field is read, so the fields keep their earlier values.
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("REQ_BuyRubyGoodsInShop.Load() - Invalid message identifier");
            }
        }
        userNo = XDR.Translator.Serializer.LoadLong(stream);
        nGoodsNo = XDR.Translator.Serializer.LoadUInt(stream);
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
