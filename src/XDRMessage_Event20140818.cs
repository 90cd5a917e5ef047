/// <summary>
/// REQ_V180_GiftBoxInfo
/// </summary>
public sealed
class REQ_V180_GiftBoxInfo : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 39488106;
   
    /// <summary>
    /// When true, this message has no bytes at all: GetLength returns 0, Save writes nothing and
    /// Load reads nothing.
    /// </summary>
    private bool bSubMessageFlag = false;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_V180_GiftBoxInfo"; }
    /// <summary>
    /// The request carries no fields, so its length is only the identifier, or 0 when the
    /// sub-message flag is set.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        // The identifier is the entire payload of this request.
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // Reads four bytes and converts them from network order. A mismatch throws
            // XDRException, which stops any further reading of the stream.
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("REQ_V180_GiftBoxInfo.Load() - Invalid message identifier");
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
};

/// <summary>
/// RES_V180_GiftBoxInfo
/// </summary>
public sealed
class RES_V180_GiftBoxInfo : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 20754698;
   
    /// <summary>
    /// Controls whether the four-byte identifier leads this message on the wire; every method here
    /// checks it the same way.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : int  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public int resultCode;

    // Type       : uint  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public uint orgPrice;

    // Type       : uint  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public uint salePrice;

    // Type       : ushort  
    // Optional   : false  
    // Recurrence : true (list)  
    public System.Collections.Generic.List<ushort> itemIdList = new System.Collections.Generic.List<ushort>();

    // Type       : long  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public long startDateTime;

    // Type       : long  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public long endDateTime;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V180_GiftBoxInfo"; }
    /// <summary>
    /// Fields are summed in the same order Save writes them: resultCode, the two prices, a
    /// four-byte count with one unsigned-short size per item id, then the two long timestamps. For
    /// three item ids the list adds 4 plus three GetUShortLength values.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // resultCode is counted with the signed-int helper, matching SaveInt and LoadInt below.
        nLength += XDR.Translator.Serializer.GetIntLength( resultCode );
        nLength += XDR.Translator.Serializer.GetUIntLength( orgPrice );
        nLength += XDR.Translator.Serializer.GetUIntLength( salePrice );
        // itemIdList
        nLength += 4;
        // One size is added per item id, so the list's contribution grows with its count.
        foreach (ushort unsignedShortValue in itemIdList)
        {
            nLength += XDR.Translator.Serializer.GetUShortLength(unsignedShortValue);
        }
        // The start and end values follow the list, so they sit after a variable-length section
        // and cannot be found at a fixed offset.
        nLength += XDR.Translator.Serializer.GetLongLength( startDateTime );
        nLength += XDR.Translator.Serializer.GetLongLength( endDateTime );
        return nLength;
    }

    /// <summary>
    /// The write order here defines the wire layout. GetLength and Load must walk the fields in
    /// exactly this sequence.
    /// </summary>
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        XDR.Translator.Serializer.SaveInt(stream, resultCode);
        XDR.Translator.Serializer.SaveUInt(stream, orgPrice);
        XDR.Translator.Serializer.SaveUInt(stream, salePrice);
        // The item-id count is written raw in network order, not through a Serializer helper, and
        // Load reads it back with ReadInt32.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemIdList.Count));
        foreach (ushort unsignedShortValue in itemIdList)
        {
            XDR.Translator.Serializer.SaveUShort(stream, unsignedShortValue);
        }
        XDR.Translator.Serializer.SaveLong(stream, startDateTime);
        XDR.Translator.Serializer.SaveLong(stream, endDateTime);
    }

    /// <summary>
    /// Fields are read in the same order Save wrote them. If the stream ends part way through,
    /// BinaryReader throws and the fields read so far keep their new values.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V180_GiftBoxInfo.Load() - Invalid message identifier");
        }
        // The scalar fields are overwritten directly, so a reused instance keeps nothing from a
        // previous load.
        resultCode = XDR.Translator.Serializer.LoadInt(stream);
        orgPrice = XDR.Translator.Serializer.LoadUInt(stream);
        salePrice = XDR.Translator.Serializer.LoadUInt(stream);
        // The list is emptied before reading so entries from an earlier Load are not kept.
        itemIdList.Clear();
        // A count of zero or below leaves itemIdList empty.
        int nItemIdListLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nItemIdListLength; i1++)
        {
            ushort unsignedShortValue = XDR.Translator.Serializer.LoadUShort(stream);
            itemIdList.Add(unsignedShortValue);
        }
        // Both timestamps are read only after the whole item list, mirroring Save.
        startDateTime = XDR.Translator.Serializer.LoadLong(stream);
        endDateTime = XDR.Translator.Serializer.LoadLong(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};

/// <summary>
/// REQ_V180_AlreadyGiftRecvFriends
/// </summary>
public sealed
class REQ_V180_AlreadyGiftRecvFriends : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 109746026;
   
    /// <summary>
    /// When true, this request has no bytes on the wire at all.
    /// </summary>
    private bool bSubMessageFlag = false;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_V180_AlreadyGiftRecvFriends"; }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // With no body fields, the length is only the identifier, or 0 as a sub-message.
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("REQ_V180_AlreadyGiftRecvFriends.Load() - Invalid message identifier");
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
};

/// <summary>
/// RES_V180_AlreadyGiftRecvFriends
/// </summary>
public sealed
class RES_V180_AlreadyGiftRecvFriends : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 208365850;
   
    /// <summary>
    /// Decides whether the four-byte identifier is counted, written and checked.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : int  
    // Optional   : false  
    // Recurrence : false  
    // Range      : 
    // Default    : 0
    public int resultCode;

    // Type       : string  
    // Optional   : false  
    // Recurrence : true (list)  
    // Encoding   : utf-8  
    public System.Collections.Generic.List<string> alreadyRecvFriendsMid = new System.Collections.Generic.List<string>();

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "RES_V180_AlreadyGiftRecvFriends"; }
    /// <summary>
    /// The length is the identifier, resultCode, a four-byte count, and the UTF-8 size of each
    /// string. Two entries add 4 plus both string lengths.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        nLength += XDR.Translator.Serializer.GetIntLength( resultCode );
        // alreadyRecvFriendsMid
        nLength += 4;
        foreach (string str in alreadyRecvFriendsMid)
        {
            nLength += XDR.Translator.Serializer.GetStringLength(str, "utf-8");
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        XDR.Translator.Serializer.SaveInt(stream, resultCode);
        // The count goes first so Load knows how many strings to read after resultCode.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(alreadyRecvFriendsMid.Count));
        foreach (string str in alreadyRecvFriendsMid)
        {
            XDR.Translator.Serializer.SaveString(stream, str, "utf-8");
        }
    }

    /// <summary>
    /// The identifier is checked first, then resultCode, then the counted string list, mirroring
    /// Save.
    /// </summary>
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("RES_V180_AlreadyGiftRecvFriends.Load() - Invalid message identifier");
        }
        resultCode = XDR.Translator.Serializer.LoadInt(stream);
        // Clearing keeps strings from an earlier load out of the result.
        alreadyRecvFriendsMid.Clear();
        // A count of zero or below leaves the list empty.
        int nAlreadyRecvFriendsMidLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for(int i1 = 0; i1 < nAlreadyRecvFriendsMidLength; i1++)
        {
            string str = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
            alreadyRecvFriendsMid.Add(str);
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
};

/// <summary>
/// REQ_V180_BuyGiftBox
/// </summary>
public sealed
class REQ_V180_BuyGiftBox : XDR.IMessage
{
    // Message identifier
    public const int nMsgID = 127946282;
   
    /// <summary>
    /// Governs whether the identifier precedes friendMid in the stream.
    /// </summary>
    private bool bSubMessageFlag = false;
    
    // Type       : string  
    // Optional   : false  
    // Recurrence : false  
    // Encoding   : utf-8  
    public string friendMid;

    public override int GetID() { return nMsgID; }
    public override string GetName() { return "REQ_V180_BuyGiftBox"; }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
            nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
        // The only body field is one UTF-8 string, so the size depends on friendMid's encoded
        // length.
        nLength += XDR.Translator.Serializer.GetStringLength(friendMid, "utf-8");
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        // friendMid is the whole body after the optional identifier.
        XDR.Translator.Serializer.SaveString(stream, friendMid, "utf-8");
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
                throw new XDR.XDRException("REQ_V180_BuyGiftBox.Load() - Invalid message identifier");
        }
        // Replaces friendMid with the string read from the stream.
        friendMid = XDR.Translator.Serializer.LoadString( stream, "utf-8" );
    }

    /// <summary>
    /// Must be set to the same value on the writing and the reading side, or the reader will
    /// misread the first four bytes.
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};
