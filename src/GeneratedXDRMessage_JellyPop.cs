/*
 * Defines eight request and response message classes that turn their public fields into bytes on a
 * BinaryWriter and back from a BinaryReader, using the XDR serializer helpers for each field. Each
 * class keeps the same three-way contract: GetLength predicts the byte count, Save writes the
 * fields in a fixed order, and Load reads them back in that same order, so the three must change
 * together, field by field. Unless the sub-message flag is set, a message begins with its 32-bit
 * ID, passed through HostToNetworkOrder. Load checks that ID first and throws XDRException on a
 * mismatch. Collections go out as a raw 32-bit count followed by their entries.
 */
using System;

/**
 * Memo
 * 이 함수는 Protocol AutomationTool로 생성되었습니다. 수동으로 수정하지 마세요.
 *
 */

public sealed class REQ_UserVerify : XDR.IMessage
{
    /// <summary>
    /// Save writes this ID as the message header, and Load compares the incoming header against it.
    /// Two message classes that share a value could not be told apart by Load.
    /// </summary>
    public const int nMsgID = 204166442;

    /// <summary>
    /// This flag starts false. When it is true, GetLength, Save and Load all skip the 4-byte ID
    /// header together. The writer and the reader must agree on the flag; otherwise Load reads the
    /// header as the first field, or takes the first field as the header, and every later field
    /// shifts.
    /// </summary>
    private bool bSubMessageFlag;


    public string strMid;
    public byte loginType;
    public string strNick;
    public string strAccessToken;
    public string strAppId;
    public string strCountryCode;
    public string strAcceptLanguage;
    public string strVerifyToken;
    public sbyte osType;
    public sbyte majorNo;
    public sbyte minorNo;
    public sbyte buildNo;

    public REQ_UserVerify()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "REQ_UserVerify";
    }

    /// <summary>
    /// The total must equal the bytes Save writes for the same field values. It sums the sizes in
    /// Save's order, adding the header only when this is not a sub-message.
    /// </summary>
    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(REQ_UserVerify.nMsgID);


        // The string sizes are measured with "utf-8", the same encoding SaveString uses. A
        // different encoding in either place would make the predicted length differ from the bytes
        // written.
        nLength += XDR.Translator.Serializer.GetStringLength(strMid, "utf-8");

        nLength += XDR.Translator.Serializer.GetByteLength(loginType);

        nLength += XDR.Translator.Serializer.GetStringLength(strNick, "utf-8");

        nLength += XDR.Translator.Serializer.GetStringLength(strAccessToken, "utf-8");

        nLength += XDR.Translator.Serializer.GetStringLength(strAppId, "utf-8");

        nLength += XDR.Translator.Serializer.GetStringLength(strCountryCode, "utf-8");

        nLength += XDR.Translator.Serializer.GetStringLength(strAcceptLanguage, "utf-8");

        nLength += XDR.Translator.Serializer.GetStringLength(strVerifyToken, "utf-8");

        nLength += XDR.Translator.Serializer.GetSByteLength(osType);

        nLength += XDR.Translator.Serializer.GetSByteLength(majorNo);

        nLength += XDR.Translator.Serializer.GetSByteLength(minorNo);

        nLength += XDR.Translator.Serializer.GetSByteLength(buildNo);


        return nLength;
    }

    /// <summary>
    /// The header goes through HostToNetworkOrder before BinaryWriter writes it, and Load reverses
    /// it with NetworkToHostOrder. On a little-endian host, an ID of 2 comes out as the bytes 00 00
    /// 00 02.
    /// </summary>
    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_UserVerify.nMsgID));


        XDR.Translator.Serializer.SaveString(stream, strMid, "utf-8");

        XDR.Translator.Serializer.SaveByte(stream, loginType);

        XDR.Translator.Serializer.SaveString(stream, strNick, "utf-8");

        XDR.Translator.Serializer.SaveString(stream, strAccessToken, "utf-8");

        XDR.Translator.Serializer.SaveString(stream, strAppId, "utf-8");

        XDR.Translator.Serializer.SaveString(stream, strCountryCode, "utf-8");

        XDR.Translator.Serializer.SaveString(stream, strAcceptLanguage, "utf-8");

        XDR.Translator.Serializer.SaveString(stream, strVerifyToken, "utf-8");

        XDR.Translator.Serializer.SaveSByte(stream, osType);

        XDR.Translator.Serializer.SaveSByte(stream, majorNo);

        XDR.Translator.Serializer.SaveSByte(stream, minorNo);


        XDR.Translator.Serializer.SaveSByte(stream, buildNo);

    }

    /// <summary>
    /// The header check runs before any field is assigned. A wrong ID therefore throws and leaves
    /// the previous field values untouched, while a stream that ends mid-message leaves the earlier
    /// fields already overwritten.
    /// </summary>
    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != REQ_UserVerify.nMsgID)
                throw new XDR.XDRException("REQ_UserVerify.Load() - Invalid message identifier");
        }

        // The reads follow Save's order exactly: eight strings and bytes first, then the four
        // sbytes. Swapping two lines here would silently swap values rather than fail.
        strMid = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        loginType = XDR.Translator.Serializer.LoadByte(stream);
        strNick = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        strAccessToken = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        strAppId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        strCountryCode = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        strAcceptLanguage = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        strVerifyToken = XDR.Translator.Serializer.LoadString(stream, "utf-8");
        osType = XDR.Translator.Serializer.LoadSByte(stream);
        majorNo = XDR.Translator.Serializer.LoadSByte(stream);
        minorNo = XDR.Translator.Serializer.LoadSByte(stream);
        buildNo = XDR.Translator.Serializer.LoadSByte(stream);;
    }

    /// <summary>
    /// Set this before calling GetLength, Save or Load, because each of the three reads the flag to
    /// decide whether the header is present.
    /// </summary>
    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This response carries an int code, a long and a string, followed by two ushort-keyed maps of
/// nested messages. Each map is sent as a count and then key/value pairs.
/// </summary>
public sealed class RES_UserVerify : XDR.IMessage
{
    public const int nMsgID = 267747594;

    private bool bSubMessageFlag;


    /// <summary>
    /// Load reads every later field regardless of this value, so a sender must still write the two
    /// maps, even empty, for the stream to stay aligned.
    /// </summary>
    public int nErrCode;
    public long nUserNo;
    public string strMid;
    /// <summary>
    /// The maps are created non-null at construction, so GetLength and Save can enumerate them
    /// without checks, and Load can call Clear before refilling.
    /// </summary>
    public System.Collections.Generic.Dictionary<ushort, FRIENDS_LEVEL_PLAYINFO> friendsLevelPlayInfo = new System.Collections.Generic.Dictionary<ushort, FRIENDS_LEVEL_PLAYINFO>();
    public System.Collections.Generic.Dictionary<ushort, USER_ITEM> lstUserItem = new System.Collections.Generic.Dictionary<ushort, USER_ITEM>();

    public RES_UserVerify()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "RES_UserVerify";
    }

    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(RES_UserVerify.nMsgID);


        nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);

        nLength += XDR.Translator.Serializer.GetLongLength(nUserNo);

        nLength += XDR.Translator.Serializer.GetStringLength(strMid, "utf-8");

        // The 4 counts the raw Int32 that Save writes for Count through BinaryWriter. For two
        // entries, the section is 4 plus two times the sum of the ushort key size and the nested
        // message size.
        nLength += 4; // friendsLevelPlayInfo.size()
        foreach (System.Collections.Generic.KeyValuePair<ushort, FRIENDS_LEVEL_PLAYINFO> item in friendsLevelPlayInfo)
        {
            nLength += XDR.Translator.Serializer.GetUShortLength(item.Key);

            // The nested value is sized by its own GetMessageLength, so the total depends on that
            // message's own fields.
            nLength += XDR.Translator.Serializer.GetMessageLength(item.Value);
        }

        nLength += 4; // lstUserItem.size()
        foreach (System.Collections.Generic.KeyValuePair<ushort, USER_ITEM> item in lstUserItem)
        {
            nLength += XDR.Translator.Serializer.GetUShortLength(item.Key);

            nLength += XDR.Translator.Serializer.GetMessageLength(item.Value);
        }


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_UserVerify.nMsgID));


        XDR.Translator.Serializer.SaveInt(stream, nErrCode);

        XDR.Translator.Serializer.SaveLong(stream, nUserNo);

        XDR.Translator.Serializer.SaveString(stream, strMid, "utf-8");

        // The count bypasses the serializer and is byte-swapped directly, matching the raw
        // ReadInt32 plus NetworkToHostOrder in Load.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(friendsLevelPlayInfo.Count)); // send friendsLevelPlayInfo.size()
        // Entries go out in Dictionary enumeration order. The receiver rebuilds the map by key, so
        // that order carries no meaning.
        foreach (System.Collections.Generic.KeyValuePair<ushort, FRIENDS_LEVEL_PLAYINFO> item in friendsLevelPlayInfo)
        {
            XDR.Translator.Serializer.SaveUShort(stream, item.Key);

            XDR.Translator.Serializer.SaveMessage(stream, item.Value);
        }

        stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstUserItem.Count)); // send lstUserItem.size()
        foreach (System.Collections.Generic.KeyValuePair<ushort, USER_ITEM> item in lstUserItem)
        {
            XDR.Translator.Serializer.SaveUShort(stream, item.Key);

            XDR.Translator.Serializer.SaveMessage(stream, item.Value);
        }
    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_UserVerify.nMsgID)
                throw new XDR.XDRException("RES_UserVerify.Load() - Invalid message identifier");
        }

        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        nUserNo = XDR.Translator.Serializer.LoadLong(stream);
        strMid = XDR.Translator.Serializer.LoadString(stream, "utf-8");

        // A count of zero or a negative value skips the loop and leaves the map empty.
        int friendsLevelPlayInfoCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); // recv friendsLevelPlayInfo.size()
        // Clearing first keeps a reused instance from mixing entries from a previous Load with new
        // ones.
        friendsLevelPlayInfo.Clear();
        for (int i = 0; i < friendsLevelPlayInfoCount; i++)
        {
            ushort key = XDR.Translator.Serializer.LoadUShort(stream);
            // Each entry gets a fresh instance that LoadMessage fills. Sharing one instance would
            // make every key point at the last value read.
            FRIENDS_LEVEL_PLAYINFO value = new FRIENDS_LEVEL_PLAYINFO();
            XDR.Translator.Serializer.LoadMessage(stream, value);
            // Dictionary.Add throws ArgumentException on a repeated key. The load then stops
            // partway, with this map partly filled and lstUserItem not yet cleared.
            friendsLevelPlayInfo.Add(key, value);
        }

        // This section uses the same count-then-pairs layout as the map above, with the same
        // handling of empty, negative and duplicate input.
        int lstUserItemCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); // recv lstUserItem.size()
        lstUserItem.Clear();
        for (int i = 0; i < lstUserItemCount; i++)
        {
            ushort key = XDR.Translator.Serializer.LoadUShort(stream);
            USER_ITEM value = new USER_ITEM();
            XDR.Translator.Serializer.LoadMessage(stream, value);
            lstUserItem.Add(key, value);
        }
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This request sends an ordered list of strings as a count followed by each string.
/// </summary>
public sealed class REQ_UserNoListByMidList : XDR.IMessage
{
    public const int nMsgID = 108600986;

    private bool bSubMessageFlag;


    public System.Collections.Generic.List<string> lstMid = new System.Collections.Generic.List<string>();

    public REQ_UserNoListByMidList()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "REQ_UserNoListByMidList";
    }

    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(REQ_UserNoListByMidList.nMsgID);

        // For example, three strings give 4 bytes of count plus the three UTF-8 string sizes, plus
        // the header when this is not a sub-message.
        nLength += 4;  // lstMid.size()
        foreach (string item in lstMid)
            nLength += XDR.Translator.Serializer.GetStringLength(item, "utf-8");


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_UserNoListByMidList.nMsgID));

        // List order is kept on the wire and on reload, unlike the dictionary-based messages.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstMid.Count));  // send lstMid.size()
        foreach (string item in lstMid)
            XDR.Translator.Serializer.SaveString(stream, item, "utf-8");

    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != REQ_UserNoListByMidList.nMsgID)
                throw new XDR.XDRException("REQ_UserNoListByMidList.Load() - Invalid message identifier");
        }

        // A zero or negative count yields an empty list. The list is cleared first, so a reused
        // instance never keeps old strings.
        int lstMidCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());  // recv lstMid.size()
        lstMid.Clear();
        for (int i = 0; i < lstMidCount; i++)
        {
            string value = XDR.Translator.Serializer.LoadString(stream, "utf-8");
            lstMid.Add(value);
        }
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This response maps string keys to 64-bit numbers, sent as a count and then string/long pairs.
/// </summary>
public sealed class RES_UserNoListByMidList : XDR.IMessage
{
    public const int nMsgID = 127920634;

    private bool bSubMessageFlag;


    public System.Collections.Generic.Dictionary<string, Int64> lstUserNo = new System.Collections.Generic.Dictionary<string, Int64>();

    public RES_UserNoListByMidList()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "RES_UserNoListByMidList";
    }

    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(RES_UserNoListByMidList.nMsgID);


        nLength += 4; // lstUserNo.size()
        // Each entry adds its key's UTF-8 size plus the long size, in the same key-then-value
        // order that Save writes.
        foreach (System.Collections.Generic.KeyValuePair<string, Int64> item in lstUserNo)
        {
            nLength += XDR.Translator.Serializer.GetStringLength(item.Key, "utf-8");

            nLength += XDR.Translator.Serializer.GetLongLength(item.Value);
        }


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_UserNoListByMidList.nMsgID));

        stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstUserNo.Count));  // send lstUserNo.size()
        foreach (System.Collections.Generic.KeyValuePair<string, Int64> item in lstUserNo)
        {
            XDR.Translator.Serializer.SaveString(stream, item.Key, "utf-8");

            XDR.Translator.Serializer.SaveLong(stream, item.Value);
        }
    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_UserNoListByMidList.nMsgID)
                throw new XDR.XDRException("RES_UserNoListByMidList.Load() - Invalid message identifier");
        }

        int lstUserNoCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); // recv lstUserNo.size()
        lstUserNo.Clear();
        for (int i = 0; i < lstUserNoCount; i++)
        {
            string key = XDR.Translator.Serializer.LoadString(stream, "utf-8");
            Int64 value = XDR.Translator.Serializer.LoadLong(stream);
            // A repeated string key in the stream makes Add throw, which aborts the load with the
            // map partly filled.
            lstUserNo.Add(key, value);
        }
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This request has three fixed fields, a long, a uint and a bool, written in that order with no
/// collections.
/// </summary>
public sealed class REQ_BuyGameGoodsInGame : XDR.IMessage
{
    public const int nMsgID = 216546602;

    private bool bSubMessageFlag;


    public long userNo;
    public uint nGoodsNo;
    public bool isInvenItem;

    public REQ_BuyGameGoodsInGame()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "REQ_BuyGameGoodsInGame";
    }

    /// <summary>
    /// The sum has no variable-size parts, so the result depends only on the sub-message flag.
    /// </summary>
    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(REQ_BuyGameGoodsInGame.nMsgID);


        nLength += XDR.Translator.Serializer.GetLongLength(userNo);

        nLength += XDR.Translator.Serializer.GetUIntLength(nGoodsNo);

        nLength += XDR.Translator.Serializer.GetBooleanLength(isInvenItem);


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_BuyGameGoodsInGame.nMsgID));


        XDR.Translator.Serializer.SaveLong(stream, userNo);

        XDR.Translator.Serializer.SaveUInt(stream, nGoodsNo);

        XDR.Translator.Serializer.SaveBoolean(stream, isInvenItem);

    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != REQ_BuyGameGoodsInGame.nMsgID)
                throw new XDR.XDRException("REQ_BuyGameGoodsInGame.Load() - Invalid message identifier");
        }

        userNo = XDR.Translator.Serializer.LoadLong(stream);
        nGoodsNo = XDR.Translator.Serializer.LoadUInt(stream);
        isInvenItem = XDR.Translator.Serializer.LoadBoolean(stream);
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This response sends an int code followed by uint, ushort, uint and uint fields. Load reads all
/// of them whatever the code value is.
/// </summary>
public sealed class RES_BuyGameGoodsInGame : XDR.IMessage
{
    public const int nMsgID = 91048954;

    private bool bSubMessageFlag;


    public int nErrCode;
    public uint nRuby;
    public ushort nItemType;
    public uint nItemCount;
    public uint nBuyItemCount;

    public RES_BuyGameGoodsInGame()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "RES_BuyGameGoodsInGame";
    }

    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(RES_BuyGameGoodsInGame.nMsgID);


        nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);

        nLength += XDR.Translator.Serializer.GetUIntLength(nRuby);

        nLength += XDR.Translator.Serializer.GetUShortLength(nItemType);

        nLength += XDR.Translator.Serializer.GetUIntLength(nItemCount);

        nLength += XDR.Translator.Serializer.GetUIntLength(nBuyItemCount);


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_BuyGameGoodsInGame.nMsgID));


        XDR.Translator.Serializer.SaveInt(stream, nErrCode);

        XDR.Translator.Serializer.SaveUInt(stream, nRuby);

        // The ushort sits between uints, so the field order here and in Load must match exactly;
        // mixing sizes makes a misordered read misalign every later field.
        XDR.Translator.Serializer.SaveUShort(stream, nItemType);

        XDR.Translator.Serializer.SaveUInt(stream, nItemCount);


        XDR.Translator.Serializer.SaveUInt(stream, nBuyItemCount);

    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_BuyGameGoodsInGame.nMsgID)
                throw new XDR.XDRException("RES_BuyGameGoodsInGame.Load() - Invalid message identifier");
        }

        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        nRuby = XDR.Translator.Serializer.LoadUInt(stream);
        nItemType = XDR.Translator.Serializer.LoadUShort(stream);
        nItemCount = XDR.Translator.Serializer.LoadUInt(stream);
        nBuyItemCount = XDR.Translator.Serializer.LoadUInt(stream);
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This request carries a single long after the optional header.
/// </summary>
public sealed class REQ_RestoreHeart : XDR.IMessage
{
    public const int nMsgID = 23261130;

    private bool bSubMessageFlag;


    public long userNo;

    public REQ_RestoreHeart()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "REQ_RestoreHeart";
    }

    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(REQ_RestoreHeart.nMsgID);


        nLength += XDR.Translator.Serializer.GetLongLength(userNo);


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_RestoreHeart.nMsgID));


        XDR.Translator.Serializer.SaveLong(stream, userNo);

    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != REQ_RestoreHeart.nMsgID)
                throw new XDR.XDRException("REQ_RestoreHeart.Load() - Invalid message identifier");
        }

        userNo = XDR.Translator.Serializer.LoadLong(stream);
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// This response sends an int code and two ushorts. Load reads both ushorts even when the code
/// signals failure.
/// </summary>
public sealed class RES_RestoreHeart : XDR.IMessage
{
    public const int nMsgID = 43087210;

    private bool bSubMessageFlag;


    public int nErrCode;
    public ushort nHeart;

    public ushort nRestoreHeartTime;

    public RES_RestoreHeart()
    {

        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return nMsgID;
    }

    override public string GetName()
    {
        return "RES_RestoreHeart";
    }

    override public int GetLength()
    {
        int nLength = 0;
        if (this.bSubMessageFlag == false)
            nLength += XDR.Translator.Serializer.GetIntLength(RES_RestoreHeart.nMsgID);


        nLength += XDR.Translator.Serializer.GetIntLength(nErrCode);

        nLength += XDR.Translator.Serializer.GetUShortLength(nHeart);

        nLength += XDR.Translator.Serializer.GetUShortLength(nRestoreHeartTime);


        return nLength;
    }

    override public void Save(System.IO.BinaryWriter stream)
    {
        if (this.bSubMessageFlag == false)
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_RestoreHeart.nMsgID));


        XDR.Translator.Serializer.SaveInt(stream, nErrCode);

        XDR.Translator.Serializer.SaveUShort(stream, nHeart);


        XDR.Translator.Serializer.SaveUShort(stream, nRestoreHeartTime);

    }

    override public void Load(System.IO.BinaryReader stream)
    {
        if (this.bSubMessageFlag == false)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_RestoreHeart.nMsgID)
                throw new XDR.XDRException("RES_RestoreHeart.Load() - Invalid message identifier");
        }

        nErrCode = XDR.Translator.Serializer.LoadInt(stream);
        nHeart = XDR.Translator.Serializer.LoadUShort(stream);
        nRestoreHeartTime = XDR.Translator.Serializer.LoadUShort(stream);
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
