//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Purchase result reply holding a signed error code and two unsigned balances, serialized in that
/// order after the optional identifier.
/// </summary>
public sealed class RES_PurchaseResult : XDR.IMessage
{
    public const int nMsgID = (int)0x0abb0d8a;

    private bool bSubMessageFlag;
    public int nErrCode;
    /// <summary>
    /// Unsigned 32-bit, written with SaveUInt and read with LoadUInt.
    /// </summary>
    public uint nRuby;
    public uint nFriendsCoin;

    public RES_PurchaseResult()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_PurchaseResult";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        // The three field lengths follow the same order as Save, so the total matches the bytes
        // written.
        nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);
        nLength += XDR.Translator.Serializer.GetUIntLength(nRuby);
        nLength += XDR.Translator.Serializer.GetUIntLength(nFriendsCoin);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // The error code comes first, then nRuby and nFriendsCoin; Load depends on this order.
        XDR.Translator.Serializer.SaveInt(stream, nErrCode);
        XDR.Translator.Serializer.SaveUInt(stream, nRuby);
        XDR.Translator.Serializer.SaveUInt(stream, nFriendsCoin);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // Reads the identifier as a raw int and converts it from network byte order before
            // comparing.
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("RES_PurchaseResult.Load() - Invalid message identifier");
            }
        }
        // Reached only when the identifier matched or the header was skipped as a sub-message.
        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        nRuby = XDR.Translator.Serializer.LoadUInt(stream);
        nFriendsCoin = XDR.Translator.Serializer.LoadUInt(stream);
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
