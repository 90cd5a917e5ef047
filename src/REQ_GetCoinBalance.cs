//@@WSPROTO_START  
using System.Net;
using System.IO;
/// <summary>
/// Carries a single user number. Its byte layout is an optional message identifier followed by that
/// number, and GetLength, Save and Load all share it.
/// </summary>
public sealed class REQ_GetCoinBalance : XDR.IMessage
{
    public const int nMsgID = (int)0x020b865a;

    /// <summary>
    /// Must match between writer and reader: if one side includes the identifier and the other does
    /// not, every later read is shifted.
    /// </summary>
    private bool bSubMessageFlag;
    public long userNo;

    public REQ_GetCoinBalance()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override string GetName()
    {
        return "REQ_GetCoinBalance";
    }

    public override int GetLength()
    {
        int nLength = 0;

        if (!bSubMessageFlag)
        {
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength += XDR.Translator.Serializer.GetLongLength(userNo);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveLong(stream, userNo);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // Reads four raw bytes and swaps them back from network byte order before comparing
            // with nMsgID.
            int nReadMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nReadMsgID != nMsgID)
            {
                throw new XDR.XDRException("REQ_GetCoinBalance.Load() - Invalid message identifier");
            }
        }
        // Reached only when the identifier matched or was skipped as a sub-message.
        userNo = XDR.Translator.Serializer.LoadLong(stream);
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
