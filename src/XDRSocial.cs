using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using XDR;
using XDR.Translator;

/// <summary>
/// Sent by server upon acceptance of start of level by the player
/// </summary>
public sealed class RES_V180_LevelStart : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 46954074;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// 200 : Success
    /// 400 : Level start failure – logic error
    /// 402 : Start level progress already exists
    /// 50001 : Not enough gold
    /// </summary>
    public int resultCode;

    /// <summary>
    /// Transaction ID for Anti-Hack
    /// </summary>
    public long txId;

    /// <summary>
    /// Stating level ID
    /// </summary>
    public ushort levelId;

    /// <summary>
    /// Remaining turn count
    /// </summary>
    public uint turnCount;

    /// <summary>
    /// Current cumulative failure count (including retry count)
    /// </summary>
    public uint failCount;

    /// <summary>
    /// Golden time reward bonus remaining time (in seconds)
    /// 0.0 : No bonus
    /// </summary>
    public float goldenTimeBonus;

    /// <summary>
    /// Item type ID (Refer to DD_COMMON.ItemType)
    /// </summary>
    public int itemTypeId;

    /// <summary>
    /// List of item Ids equipped at the start of level
    /// </summary>
    public List<ushort> equippedItemIdList = new List<ushort>();

    /// <summary>
    /// DEPRECATED
    /// </summary>
    public Dictionary<ushort, USER_ITEM> inventoryMap = new Dictionary<ushort, USER_ITEM>();


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_V180_LevelStart()
    {
        // Starts false, so a message sent on its own carries its 4-byte ID ahead of the fields;
        // SetSubMessageFlag(true) drops the ID when this message is embedded in another.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        // The same text appears in the XDRException message in Load; keep the two in step if the
        // class is renamed.
        return "RES_V180_LevelStart";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // This total must equal the bytes Save writes, field for field and in the same order; a
        // field added to Save or Load needs a matching term here.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // resultCode
        nMsgLength += Serializer.GetIntLength(resultCode);
        // txId
        nMsgLength += Serializer.GetLongLength(txId);
        // levelId
        nMsgLength += Serializer.GetUShortLength(levelId);
        // turnCount
        nMsgLength += Serializer.GetUIntLength(turnCount);
        // failCount
        nMsgLength += Serializer.GetUIntLength(failCount);
        // goldenTimeBonus
        nMsgLength += Serializer.GetFloatLength(goldenTimeBonus);
        // itemTypeId
        nMsgLength += Serializer.GetIntLength(itemTypeId);
        
        // Save writes the list count as a raw int32, so this is a fixed 4 rather than a Serializer
        // length. With three ids the list adds 4 plus three ushort lengths, and an empty list
        // still adds 4.
        nMsgLength += 4;
        foreach (ushort itEquippedItemList in equippedItemIdList)
        {
        nMsgLength += Serializer.GetUShortLength(itEquippedItemList);
        }

        // The deprecated map still takes its count prefix and entries on the wire, so an empty map
        // still costs 4 bytes and the layout stays as the peer expects.
        nMsgLength += 4;
        // Dictionary enumeration order is unspecified, but the length only needs the same set of
        // entries that Save writes, not their order.
        foreach(var item in inventoryMap) 
        {
        nMsgLength += Serializer.GetUShortLength(item.Key);
        nMsgLength += Serializer.GetMessageLength(item.Value);
        }



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // resultCode
        Serializer.SaveInt(stream, resultCode);
        // txId
        Serializer.SaveLong(stream, txId);
        // levelId
        Serializer.SaveUShort(stream, levelId);
        // turnCount
        Serializer.SaveUInt(stream, turnCount);
        // failCount
        Serializer.SaveUInt(stream, failCount);
        // goldenTimeBonus
        Serializer.SaveFloat(stream, goldenTimeBonus);
        // itemTypeId
        Serializer.SaveInt(stream, itemTypeId);
        
        // HostToNetworkOrder swaps the count so the writer emits it big-endian, the same way as
        // the message ID; Load swaps it back after ReadInt32.
        stream.Write(IPAddress.HostToNetworkOrder(equippedItemIdList.Count));
        foreach (ushort itEquippedItemList in equippedItemIdList)
        {
        Serializer.SaveUShort(stream, itEquippedItemList);
        }

        // The map follows the equipped list, and Load reads them in that order; swapping the two
        // blocks on one side only breaks decoding.
        stream.Write(IPAddress.HostToNetworkOrder(inventoryMap.Count));
        foreach(var item in inventoryMap) 
        {
        // Each entry is its key followed by its value, in Dictionary enumeration order; the
        // receiver gets entries by key, not by position.
        Serializer.SaveUShort(stream, item.Key);
        Serializer.SaveMessage(stream, item.Value);
        }



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            // The ID is read and checked before any field, so a mismatched message throws
            // XDRException with only its first 4 bytes consumed and no field changed.
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_V180_LevelStart.Load() - Invalid message identifier");
        }

        // resultCode
        resultCode = Serializer.LoadInt(stream);
        // txId
        txId = Serializer.LoadLong(stream);
        // levelId
        levelId = Serializer.LoadUShort(stream);
        // turnCount
        turnCount = Serializer.LoadUInt(stream);
        // failCount
        failCount = Serializer.LoadUInt(stream);
        // goldenTimeBonus
        goldenTimeBonus = Serializer.LoadFloat(stream);
        // itemTypeId
        itemTypeId = Serializer.LoadInt(stream);
        

        // Cleared first so loading into a reused instance replaces the old ids rather than
        // appending to them.
        equippedItemIdList.Clear();
        int szEquippedItemIdListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order 
        // A zero or negative count runs no iterations and leaves the list empty; a count larger
        // than the data makes the reader run out of stream partway, with some ids already added.
        for (int iEquippedItemIdListIter = 0; iEquippedItemIdListIter < szEquippedItemIdListCount; ++iEquippedItemIdListIter)
        {
        ushort mEquippedItemIdList = Serializer.LoadUShort(stream);
        equippedItemIdList.Add(mEquippedItemIdList);
        }

        // Cleared for the same reason as the list, so a reused instance holds only the entries of
        // this message.
        inventoryMap.Clear();
        int szInventoryMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order 
        for (int i = 0; i < szInventoryMapCount; ++i)
        {
        ushort  key = Serializer.LoadUShort(stream);
        // A new USER_ITEM per entry, so no two keys share one instance.
        USER_ITEM value = new USER_ITEM();
        Serializer.LoadMessage(stream, value);
        // Dictionary.Add throws ArgumentException on a duplicate key; the entries added before it
        // stay and the stream is left mid-message.
        inventoryMap.Add(key, value);
        }



    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        // The flag steers GetLength, Save and Load alike; sender and receiver must set the same
        // value before using them, or the length is off by the ID and Load reads the ID bytes as
        // fields.
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Request from client to show level clear reward list to user
/// </summary>
public sealed class REQ_LevelClearRewardList : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 150310618;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// User number
    /// </summary>
    public long userNo;


    /// <summary>
    /// Constructor
    /// </summary>
    public REQ_LevelClearRewardList()
    {
        // Starts false, so on its own this request leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "REQ_LevelClearRewardList";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // Only the optional ID and one long are counted, matching the two writes in Save.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // userNo
        nMsgLength += Serializer.GetLongLength(userNo);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // userNo
        Serializer.SaveLong(stream, userNo);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            // A wrong ID throws before userNo is read, leaving userNo unchanged.
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("REQ_LevelClearRewardList.Load() - Invalid message identifier");
        }

        // userNo
        userNo = Serializer.LoadLong(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Response from server to list the level clear rewards
/// </summary>
public sealed class RES_LevelClearRewardList : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 211508154;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// Keyed by a uint read and written before each nested LEVEL_CLEAR_REWARD_INFO; the map is
    /// never null, so Save and GetLength can always enumerate it.
    /// </summary>
    public Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>levelClearRewardMap = new Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>();


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_LevelClearRewardList()
    {
        // Starts false, so on its own this response leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "RES_LevelClearRewardList";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // Fixed 4 for the raw int32 count written in Save; an empty map gives 4 plus the optional
        // ID.
        nMsgLength += 4;
        foreach(var item in levelClearRewardMap) 
        {
        nMsgLength += Serializer.GetUIntLength(item.Key);
        nMsgLength += Serializer.GetMessageLength(item.Value);
        }


        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // The count goes out big-endian, the same way as the ID, and Load reads it back at the top
        // of its loop.
        stream.Write(IPAddress.HostToNetworkOrder(levelClearRewardMap.Count));
        foreach(var item in levelClearRewardMap) 
        {
        // The uint key precedes each nested message; Load expects the same pairing.
        Serializer.SaveUInt(stream, item.Key);
        Serializer.SaveMessage(stream, item.Value);
        }



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_LevelClearRewardList.Load() - Invalid message identifier");
        }

        // Cleared so a reused instance holds only the entries of this message.
        levelClearRewardMap.Clear();
        // A zero or negative count reads no entries and leaves the map empty.
        int szLevelClearRewardMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order 
        for (int i = 0; i < szLevelClearRewardMapCount; ++i)
        {
        uint  key = Serializer.LoadUInt(stream);
        LEVEL_CLEAR_REWARD_INFO value = new LEVEL_CLEAR_REWARD_INFO();
        Serializer.LoadMessage(stream, value);
        // A key repeated in the stream makes Add throw ArgumentException after the earlier entries
        // are already in the map.
        levelClearRewardMap.Add(key, value);
        }



    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Request from client to accept level clear reward
/// </summary>
public sealed class REQ_LevelClearReward : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 174522634;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// User No
    /// </summary>
    public long userNo;

    /// <summary>
    /// Level No
    /// </summary>
    public int levelNo;


    /// <summary>
    /// Constructor
    /// </summary>
    public REQ_LevelClearReward()
    {
        // Starts false, so on its own this request leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "REQ_LevelClearReward";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // Counts the optional ID, one long and one int, in the order Save writes them.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // userNo
        nMsgLength += Serializer.GetLongLength(userNo);
        // levelNo
        nMsgLength += Serializer.GetIntLength(levelNo);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // userNo
        Serializer.SaveLong(stream, userNo);
        // levelNo
        Serializer.SaveInt(stream, levelNo);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("REQ_LevelClearReward.Load() - Invalid message identifier");
        }

        // userNo
        userNo = Serializer.LoadLong(stream);
        // levelNo
        levelNo = Serializer.LoadInt(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Response from server to accept level clear reward
/// </summary>
public sealed class RES_LevelClearReward : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 37066394;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// ERROR CODE
    /// </summary>
    public int nErrCode;

    /// <summary>
    /// Level clear reward type
    /// </summary>
    public uint levelClearRewardType;


    /// <summary>
    /// Holds nested Reward messages; list order is kept on the wire, so the receiver sees rewards
    /// in the order they were added.
    /// </summary>
    public List<Reward>rewardList = new List<Reward>();


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_LevelClearReward()
    {
        // Starts false, so on its own this response leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "RES_LevelClearReward";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // nErrCode
        nMsgLength += Serializer.GetIntLength(nErrCode);
        // levelClearRewardType
        nMsgLength += Serializer.GetUIntLength(levelClearRewardType);
        
        // Fixed 4 for the raw int32 count prefix; two rewards add 4 plus each Reward's own message
        // length.
        nMsgLength += 4;
        foreach (Reward itRewardList in rewardList)
        {
            nMsgLength += Serializer.GetMessageLength(itRewardList);
        }



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // nErrCode
        Serializer.SaveInt(stream, nErrCode);
        // levelClearRewardType
        Serializer.SaveUInt(stream, levelClearRewardType);
        
        // The count is written before the rewards so Load knows how many nested messages to read.
        stream.Write(IPAddress.HostToNetworkOrder(rewardList.Count));
        foreach (Reward itRewardList in rewardList)
        {
                Serializer.SaveMessage(stream, itRewardList);
        }



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_LevelClearReward.Load() - Invalid message identifier");
        }

        // nErrCode
        nErrCode = Serializer.LoadInt(stream);
        // levelClearRewardType
        levelClearRewardType = Serializer.LoadUInt(stream);
        

        // Cleared so a reused instance does not keep rewards from an earlier load.
        rewardList.Clear();
        int szRewardListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order 
        for (int iRewardListIter = 0; iRewardListIter < szRewardListCount; ++iRewardListIter)
        {
        // A new Reward per element, so the list never holds one instance twice.
        Reward mRewardList = new Reward();
        Serializer.LoadMessage(stream, mRewardList);
        rewardList.Add(mRewardList);
        }



    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Sent by server to inform the current max chapter on the server
/// </summary>
public sealed class RES_MaxChapter : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 160220186;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// Max Chapter Id
    /// </summary>
    public uint maxChapter;


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_MaxChapter()
    {
        // Starts false, so on its own this message leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "RES_MaxChapter";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // Counts the optional ID and the single uint, matching Save.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // maxChapter
        nMsgLength += Serializer.GetUIntLength(maxChapter);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // maxChapter
        Serializer.SaveUInt(stream, maxChapter);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_MaxChapter.Load() - Invalid message identifier");
        }

        // maxChapter
        maxChapter = Serializer.LoadUInt(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Bonus level result request
/// </summary>
public sealed class REQ_V200_BonusLevelResult : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 136598042;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// User number
    /// </summary>
    public long userNo;

    /// <summary>
    /// Transaction ID in Level start response
    /// </summary>
    public long txId;

    /// <summary>
    /// Target bonus level Id
    /// </summary>
    public uint levelId;

    /// <summary>
    /// Level clear (True) / Level Fail (False)
    /// </summary>
    public bool isComplete;

    /// <summary>
    /// Score of the chapter
    /// </summary>
    public uint score;

    /// <summary>
    /// Medal earned for the stage (if failed, medal is always 0)
    /// </summary>
    public uint medal;

    /// <summary>
    /// DEPRECATED
    /// </summary>
    public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();

    /// <summary>
    /// List of item Id's equipped at the start of the level
    /// </summary>
    public List<ushort> equippedItemIdList = new List<ushort>();

    /// <summary>
    /// True (Item use count is decreased when level start request)
    /// False (otherwise)
    /// </summary>
    public bool isItemConsumeOnLevelStart;

    /// <summary>
    /// in game stat
    /// </summary>
    public XDRInGameStat inGameStat = new XDRInGameStat();


    /// <summary>
    /// Constructor
    /// </summary>
    public REQ_V200_BonusLevelResult()
    {
        // Starts false, so on its own this request leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "REQ_V200_BonusLevelResult";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // Terms follow the exact write order in Save, including the two collections between medal
        // and isItemConsumeOnLevelStart.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // userNo
        nMsgLength += Serializer.GetLongLength(userNo);
        // txId
        nMsgLength += Serializer.GetLongLength(txId);
        // levelId
        nMsgLength += Serializer.GetUIntLength(levelId);
        // isComplete
        nMsgLength += Serializer.GetBooleanLength(isComplete);
        // score
        nMsgLength += Serializer.GetUIntLength(score);
        // medal
        nMsgLength += Serializer.GetUIntLength(medal);

        // Fixed 4 for the count of the deprecated map, which is still on the wire; an empty map
        // costs 4 bytes.
        nMsgLength += 4;
        foreach(var item in lstUserItem) 
        {
        nMsgLength += Serializer.GetUShortLength(item.Key);
        nMsgLength += Serializer.GetMessageLength(item.Value);
        }

        // Another fixed 4 for the equipped list count, so two empty collections still add 8.
        nMsgLength += 4;
        foreach (ushort itEquippedItemIdList in equippedItemIdList)
        {
        nMsgLength += Serializer.GetUShortLength(itEquippedItemIdList);
        }

        // isItemConsumeOnLevelStart
        nMsgLength += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
        // inGameStat
        nMsgLength += Serializer.GetMessageLength(inGameStat);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // userNo
        Serializer.SaveLong(stream, userNo);
        // txId
        Serializer.SaveLong(stream, txId);
        // levelId
        Serializer.SaveUInt(stream, levelId);
        // isComplete
        Serializer.SaveBoolean(stream, isComplete);
        // score
        Serializer.SaveUInt(stream, score);
        // medal
        Serializer.SaveUInt(stream, medal);

        // This message writes the item map before the equipped list, the reverse of
        // RES_V180_LevelStart; code copied between the two must keep each message's own order.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
        foreach(var item in lstUserItem) 
        {
        Serializer.SaveUShort(stream, item.Key);
        Serializer.SaveMessage(stream, item.Value);
        }

        // The equipped list follows the map here, and Load reads it second as well.
        stream.Write(IPAddress.HostToNetworkOrder(equippedItemIdList.Count));
        foreach (ushort itEquippedItemIdList in equippedItemIdList)
        {
        Serializer.SaveUShort(stream, itEquippedItemIdList);
        }

        // isItemConsumeOnLevelStart
        Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
        // inGameStat
        Serializer.SaveMessage(stream, inGameStat);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            // The ID check comes before every field, so a wrong message leaves this instance
            // untouched apart from the stream position.
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("REQ_V200_BonusLevelResult.Load() - Invalid message identifier");
        }

        // userNo
        userNo = Serializer.LoadLong(stream);
        // txId
        txId = Serializer.LoadLong(stream);
        // levelId
        levelId = Serializer.LoadUInt(stream);
        // isComplete
        isComplete = Serializer.LoadBoolean(stream);
        // score
        score = Serializer.LoadUInt(stream);
        // medal
        medal = Serializer.LoadUInt(stream);

        // Cleared so a reused instance holds only the entries of this message; a duplicate key in
        // the stream makes Add throw ArgumentException.
        lstUserItem.Clear();
        int szLstUserItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order 
        for (int i = 0; i < szLstUserItemCount; ++i)
        {
        ushort  key = Serializer.LoadUShort(stream);
        USER_ITEM value = new USER_ITEM();
        Serializer.LoadMessage(stream, value);
        lstUserItem.Add(key, value);
        }
        

        // Cleared for the same reason; a zero or negative count leaves the list empty.
        equippedItemIdList.Clear();
        int szEquippedItemIdListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order 
        for (int iEquippedItemIdListIter = 0; iEquippedItemIdListIter < szEquippedItemIdListCount; ++iEquippedItemIdListIter)
        {
        ushort mEquippedItemIdList = Serializer.LoadUShort(stream);
        equippedItemIdList.Add(mEquippedItemIdList);
        }

        // isItemConsumeOnLevelStart
        isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
        // inGameStat
        Serializer.LoadMessage(stream, inGameStat);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Response from server for the bonus level play result
/// </summary>
public sealed class RES_V200_BonusLevelResult : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 243168682;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// resultCode
    /// </summary>
    public int resultCode;

    /// <summary>
    /// Current stage ID
    /// </summary>
    public uint levelId;

    /// <summary>
    /// Current chapter score
    /// </summary>
    public uint score;

    /// <summary>
    /// Medal before current stage play = prev medal
    /// </summary>
    public byte prevMedal;

    /// <summary>
    /// Total medal until current stage play(previous medal + current stage medal)
    /// Medal compare result should appear on client
    /// </summary>
    public uint medal;

    /// <summary>
    /// Whether achieved level no or not
    /// </summary>
    public bool isComplete;

    /// <summary>
    /// Consume item when play start
    /// </summary>
    public bool isItemConsumeOnLevelStart;

    /// <summary>
    /// Reward type
    /// </summary>
    public uint rewardType;

    /// <summary>
    /// Reward amount for that type
    /// </summary>
    public uint rewardAmount;


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_V200_BonusLevelResult()
    {
        // Starts false, so on its own this response leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "RES_V200_BonusLevelResult";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // prevMedal is a byte, so its value range is 0 to 255 and its length term differs from
        // that of the uint medal next to it.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // resultCode
        nMsgLength += Serializer.GetIntLength(resultCode);
        // levelId
        nMsgLength += Serializer.GetUIntLength(levelId);
        // score
        nMsgLength += Serializer.GetUIntLength(score);
        // prevMedal
        nMsgLength += Serializer.GetByteLength(prevMedal);
        // medal
        nMsgLength += Serializer.GetUIntLength(medal);
        // isComplete
        nMsgLength += Serializer.GetBooleanLength(isComplete);
        // isItemConsumeOnLevelStart
        nMsgLength += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
        // rewardType
        nMsgLength += Serializer.GetUIntLength(rewardType);
        // rewardAmount
        nMsgLength += Serializer.GetUIntLength(rewardAmount);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // resultCode
        Serializer.SaveInt(stream, resultCode);
        // levelId
        Serializer.SaveUInt(stream, levelId);
        // score
        Serializer.SaveUInt(stream, score);
        // prevMedal
        Serializer.SaveByte(stream, prevMedal);
        // medal
        Serializer.SaveUInt(stream, medal);
        // isComplete
        Serializer.SaveBoolean(stream, isComplete);
        // isItemConsumeOnLevelStart
        Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
        // rewardType
        Serializer.SaveUInt(stream, rewardType);
        // rewardAmount
        Serializer.SaveUInt(stream, rewardAmount);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            // A wrong ID throws before any field is read, so the earlier field values stay in
            // place.
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_V200_BonusLevelResult.Load() - Invalid message identifier");
        }

        // resultCode
        resultCode = Serializer.LoadInt(stream);
        // levelId
        levelId = Serializer.LoadUInt(stream);
        // score
        score = Serializer.LoadUInt(stream);
        // prevMedal
        prevMedal = Serializer.LoadByte(stream);
        // medal
        medal = Serializer.LoadUInt(stream);
        // isComplete
        isComplete = Serializer.LoadBoolean(stream);
        // isItemConsumeOnLevelStart
        isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
        // rewardType
        rewardType = Serializer.LoadUInt(stream);
        // rewardAmount
        rewardAmount = Serializer.LoadUInt(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Request with a single int field, minimonDescId, which is written after the optional ID.
/// </summary>
public sealed class REQ_V220_MinimonProductionSkillUse : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 190804426;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// Minimon description ID of the skill user
    /// </summary>
    public int minimonDescId;


    /// <summary>
    /// Constructor
    /// </summary>
    public REQ_V220_MinimonProductionSkillUse()
    {
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "REQ_V220_MinimonProductionSkillUse";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // Counts the optional ID and minimonDescId only.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // minimonDescId
        nMsgLength += Serializer.GetIntLength(minimonDescId);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // minimonDescId
        Serializer.SaveInt(stream, minimonDescId);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("REQ_V220_MinimonProductionSkillUse.Load() - Invalid message identifier");
        }

        // minimonDescId
        minimonDescId = Serializer.LoadInt(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Message with five fixed-size fields and no collections, so its length changes only with the
/// sub-message flag.
/// </summary>
public sealed class RES_V220_MinimonProductionSkillUse : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 205996810;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// Result code
    /// </summary>
    public int resultCode;

    /// <summary>
    /// Reward content ID
    /// </summary>
    public int rewardId;

    /// <summary>
    /// Reward amount
    /// </summary>
    public int rewardAmount;

    /// <summary>
    /// Last skill use time
    /// </summary>
    public long lastSkillUseTime;

    /// <summary>
    /// Minimon description ID of the skill user
    /// </summary>
    public int minimonDescId;


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_V220_MinimonProductionSkillUse()
    {
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "RES_V220_MinimonProductionSkillUse";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // The order here is resultCode, rewardId, rewardAmount, lastSkillUseTime, minimonDescId;
        // Save and Load use the same order.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // resultCode
        nMsgLength += Serializer.GetIntLength(resultCode);
        // rewardId
        nMsgLength += Serializer.GetIntLength(rewardId);
        // rewardAmount
        nMsgLength += Serializer.GetIntLength(rewardAmount);
        // lastSkillUseTime
        nMsgLength += Serializer.GetLongLength(lastSkillUseTime);
        // minimonDescId
        nMsgLength += Serializer.GetIntLength(minimonDescId);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // resultCode
        Serializer.SaveInt(stream, resultCode);
        // rewardId
        Serializer.SaveInt(stream, rewardId);
        // rewardAmount
        Serializer.SaveInt(stream, rewardAmount);
        // lastSkillUseTime
        Serializer.SaveLong(stream, lastSkillUseTime);
        // minimonDescId
        Serializer.SaveInt(stream, minimonDescId);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_V220_MinimonProductionSkillUse.Load() - Invalid message identifier");
        }

        // resultCode
        resultCode = Serializer.LoadInt(stream);
        // rewardId
        rewardId = Serializer.LoadInt(stream);
        // rewardAmount
        rewardAmount = Serializer.LoadInt(stream);
        // lastSkillUseTime
        lastSkillUseTime = Serializer.LoadLong(stream);
        // minimonDescId
        minimonDescId = Serializer.LoadInt(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Message whose whole body is one boolean after the optional ID.
/// </summary>
public sealed class RES_V220_NotifyPuzzleComponentGather : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 76359962;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// The only field on the wire; its value is read back by Serializer.LoadBoolean in Load.
    /// </summary>
    public bool isPuzzleComplete;


    /// <summary>
    /// Constructor
    /// </summary>
    public RES_V220_NotifyPuzzleComponentGather()
    {
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "RES_V220_NotifyPuzzleComponentGather";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // isPuzzleComplete
        nMsgLength += Serializer.GetBooleanLength(isPuzzleComplete);



        // The result is the optional ID length plus one boolean length.
        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // isPuzzleComplete
        Serializer.SaveBoolean(stream, isPuzzleComplete);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("RES_V220_NotifyPuzzleComponentGather.Load() - Invalid message identifier");
        }

        // isPuzzleComplete
        isPuzzleComplete = Serializer.LoadBoolean(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Request from client to buy roulette pricing minimon
/// </summary>
public sealed class REQ_V230_MinimonGatchaRoulette : XDR.IMessage
{
    // Message Identifier
    public const int nMsgID = 248124346;

    // Flag for submessage
    private bool bSubMessageFlag;


    /// <summary>
    /// Payment types defined in DD_MINIMON_COMMON.MinimonPayType
    /// </summary>
    public int payType;


    /// <summary>
    /// Constructor
    /// </summary>
    public REQ_V230_MinimonGatchaRoulette()
    {
        // Starts false, so on its own this request leads with its ID.
        bSubMessageFlag = false;
    }
    
    /// <summary>
    /// Get message identifier
    /// </summary>
    /// <returns>message identifier</returns>
    public override int GetID()
    {
        return nMsgID;
    }


    /// <summary>
    /// Get message name
    /// </summary>
    /// <returns>message name</returns>
    public override string GetName()
    {
        return "REQ_V230_MinimonGatchaRoulette";
    }


    /// <summary>
    /// Get message length
    /// </summary>
    /// <returns>message length in bytes</returns>
    public override int GetLength()
    {
        // Counts the optional ID and the int payType, matching Save.
        int nMsgLength = 0;

        // nMsgID
        if (bSubMessageFlag == false) nMsgLength += Serializer.GetIntLength(nMsgID); 

        // payType
        nMsgLength += Serializer.GetIntLength(payType);



        return nMsgLength;
    }


    /// <summary>
    /// Save
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(BinaryWriter stream)
    {
        // nMsgID
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        // payType
        Serializer.SaveInt(stream, payType);



    }


    /// <summary>
    /// Load
    /// </summary>
    /// <param name="stream"></param>
    public override void Load(BinaryReader stream)
    {
        // nMsgID
        if (bSubMessageFlag == false)
        {
            // The ID check comes before payType is read, so a wrong message leaves payType
            // unchanged.
            int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // network to host order
            if (msgID != nMsgID) throw new XDRException("REQ_V230_MinimonGatchaRoulette.Load() - Invalid message identifier");
        }

        // payType
        payType = Serializer.LoadInt(stream);




    }

    /// <summary>
    /// SetSubMessageFlag
    /// </summary>
    /// <param name="bSubMessageFlag"></param>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// GetSubMessageFlag
    /// </summary>
    /// <returns>SubMessageFlag in boolean</returns>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
