//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Reply to a purchase reservation: a signed error code followed by six UTF-8 strings, written and
/// read in declaration order after the optional identifier.
/// </summary>
public sealed class RES_PurchaseReserve : XDR.IMessage
{
    public const int nMsgID = (int)0x02b0143a;

    private bool bSubMessageFlag;
    /// <summary>
    /// First field after the header, read with LoadInt before any of the strings.
    /// </summary>
    public int nErrCode;
    public string cpId;
    public string productId;
    public string location;
    public string currency;
    public string price;
    public string orderId;

    public RES_PurchaseReserve()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "RES_PurchaseReserve";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);
        // String sizes depend on the encoded UTF-8 length, so compute this after the strings are
        // set; changing one afterwards makes the result stale.
        nLength += XDR.Translator.Serializer.GetStringLength(cpId, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(productId, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(location, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(currency, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(price, "utf-8");
        nLength += XDR.Translator.Serializer.GetStringLength(orderId, "utf-8");
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // Fields go out back to back with no tags. The reading side depends on this exact order,
        // so any change must also be made in GetLength and Load.
        XDR.Translator.Serializer.SaveInt(stream, nErrCode);
        XDR.Translator.Serializer.SaveString(stream, cpId, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, productId, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, location, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, currency, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, price, "utf-8");
        XDR.Translator.Serializer.SaveString(stream, orderId, "utf-8");
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // Checked before reading the payload; on a mismatch the exception leaves all fields as
            // they were.
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("RES_PurchaseReserve.Load() - Invalid message identifier");
            }
        }
        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        // Strings are read in the same order and with the same encoding name as in Save.
        cpId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        productId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        location = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        currency = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        price = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        orderId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
    }

    /// <summary>
    /// Must be set the same way on the writing and reading side, or the identifier bytes will be
    /// misread as the error code.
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
