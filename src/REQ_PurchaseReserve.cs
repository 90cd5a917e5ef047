//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Carries a user number and seven text fields for a purchase reservation. After the optional
/// identifier, the user number is written first and then each string in declaration order as UTF-8.
/// </summary>
public sealed class REQ_PurchaseReserve : XDR.IMessage
{
    public const int nMsgID = (int)0x07bbc97a;

    private bool bSubMessageFlag;
    public long userNo;
    public string productId;
    public string location;
    public string currency;
    /// <summary>
    /// Held as a string, so any number formatting is up to whoever fills it in.
    /// </summary>
    public string price;
    public string redirectUrl;
    public string returnParam;
    public string remoteip;

    public REQ_PurchaseReserve()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "REQ_PurchaseReserve";
    }

    /// <summary>
    /// Each string's contribution depends on its UTF-8 encoded length, which can exceed its
    /// character count, so call this only after all fields are set.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetLongLength(userNo);
        nLength += XDR.Translator.Serializer.GetStringLength(productId, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(location, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(currency, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(price, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(redirectUrl, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(returnParam, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(remoteip, "utf-8");
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // The strings follow one another with no tags, so adding, removing or reordering one here
        // without the same change in GetLength and Load shifts every later field.
        XDR.Translator.Serializer.SaveLong(stream, userNo);
        XDR.Translator.Serializer.SaveString(stream, productId, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, location, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, currency, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, price, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, redirectUrl, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, returnParam, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, remoteip, "utf-8");
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // The header is checked before any payload is read, and a mismatch leaves every field
            // unchanged.
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("REQ_PurchaseReserve.Load() - Invalid message identifier");
            }
        }
        userNo = XDR.Translator.Serializer.LoadLong(stream);
        // Strings are read in the order Save wrote them, with the same encoding name; reading with
        // a different encoding would misinterpret any non-ASCII text.
        productId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        location = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        currency = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        price = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        redirectUrl = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        returnParam = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        remoteip = XDR.Translator.Serializer.LoadString(stream, "utf-8");
    }

    /// <summary>
    /// Set this before GetLength, Save or Load so all three agree on whether the identifier is
    /// present.
    /// </summary>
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
