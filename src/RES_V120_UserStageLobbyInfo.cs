/// <summary>
/// Serializes a response describing stage progress. It holds three ushort counters and two
/// dictionaries keyed by ushort, holding LEVEL_PLAYINFO and FRIENDS_LEVEL_PLAYINFO messages. It
/// also holds a nested USER_MONEYINFO message. After the optional message-ID header, Save writes
/// the counters, then each dictionary as a big-endian 32-bit count followed by key and message
/// pairs, and finally the money info. Load reads the same sequence, GetLength totals the same
/// parts, and the sub-message flag decides whether the header is included.
/// </summary>
public sealed class RES_V120_UserStageLobbyInfo : XDR.IMessage
{
    public const int nMsgID = 171851402;
    private bool bSubMessageFlag;
    public ushort nCurrentStage;
    public ushort nCurrentLevel;
    public ushort nLastUnlockStage;
    /// <summary>
    /// Keys are ushort, so each dictionary can hold at most 65536 distinct keys.
    /// </summary>
    public System.Collections.Generic.Dictionary<ushort, LEVEL_PLAYINFO> levelPlayInfo = new System.Collections.Generic.Dictionary<ushort, LEVEL_PLAYINFO>();
    public System.Collections.Generic.Dictionary<ushort, FRIENDS_LEVEL_PLAYINFO> friendsLevelPlayInfo = new System.Collections.Generic.Dictionary<ushort, FRIENDS_LEVEL_PLAYINFO>();
    /// <summary>
    /// Created at construction so that Load can fill this instance in place rather than allocating
    /// one.
    /// </summary>
    public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();
    public RES_V120_UserStageLobbyInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "RES_V120_UserStageLobbyInfo";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nCurrentStage);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nCurrentLevel);
        nLength = nLength + XDR.Translator.Serializer.GetUShortLength(nLastUnlockStage);
        // Each dictionary contributes a 4-byte count plus a key length and a nested message length
        // per entry. With two level entries and one friend entry, that is 4 plus two pairs, then 4
        // plus one pair.
        nLength = nLength + sizeof(int);
        foreach (System.Collections.Generic.KeyValuePair<ushort,LEVEL_PLAYINFO> pair in levelPlayInfo)
        {
            nLength = nLength + XDR.Translator.Serializer.GetUShortLength(pair.Key);
            nLength = nLength + XDR.Translator.Serializer.GetMessageLength(pair.Value);
        }
        nLength = nLength + sizeof(int);
        foreach (System.Collections.Generic.KeyValuePair<ushort,FRIENDS_LEVEL_PLAYINFO> pair2 in friendsLevelPlayInfo)
        {
            nLength = nLength + XDR.Translator.Serializer.GetUShortLength(pair2.Key);
            nLength = nLength + XDR.Translator.Serializer.GetMessageLength(pair2.Value);
        }
        // The money info has no count prefix, only its own message length.
        nLength = nLength + XDR.Translator.Serializer.GetMessageLength(oUserMoneyInfo);
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        XDR.Translator.Serializer.SaveUShort(stream, nCurrentStage);
        XDR.Translator.Serializer.SaveUShort(stream, nCurrentLevel);
        XDR.Translator.Serializer.SaveUShort(stream, nLastUnlockStage);
        // The count is byte-swapped exactly like the ID header, so Load must read it back with
        // NetworkToHostOrder.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(levelPlayInfo.Count));
        foreach (System.Collections.Generic.KeyValuePair<ushort,LEVEL_PLAYINFO> pair in levelPlayInfo)
        {
            XDR.Translator.Serializer.SaveUShort(stream, pair.Key);
            XDR.Translator.Serializer.SaveMessage(stream, pair.Value);
        }
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(friendsLevelPlayInfo.Count));
        foreach (System.Collections.Generic.KeyValuePair<ushort,FRIENDS_LEVEL_PLAYINFO> pair2 in friendsLevelPlayInfo)
        {
            XDR.Translator.Serializer.SaveUShort(stream, pair2.Key);
            XDR.Translator.Serializer.SaveMessage(stream, pair2.Value);
        }
        // Written last, because Load reads it only after both dictionaries; it must stay at the
        // end of the layout.
        XDR.Translator.Serializer.SaveMessage(stream, oUserMoneyInfo);
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new XDR.XDRException("RES_V120_UserStageLobbyInfo.Load() - Invalid message identifier");
            }
        }
        nCurrentStage = XDR.Translator.Serializer.LoadUShort(stream);
        nCurrentLevel = XDR.Translator.Serializer.LoadUShort(stream);
        nLastUnlockStage = XDR.Translator.Serializer.LoadUShort(stream);
        // Each dictionary is cleared just before its count is read, so reusing the object discards
        // old entries.
        levelPlayInfo.Clear();
        int nLevelPlayInfo = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A zero or negative count skips the loop and leaves the dictionary empty.
        for (var i = 0; i < nLevelPlayInfo; i++)
        {
            ushort linkKeyElement = XDR.Translator.Serializer.LoadUShort(stream);
            LEVEL_PLAYINFO dataElement = new LEVEL_PLAYINFO();
            XDR.Translator.Serializer.LoadMessage(stream, dataElement);
            // A duplicate key makes Dictionary.Add throw, stopping Load with the remaining data
            // unread.
            levelPlayInfo.Add(linkKeyElement, dataElement);
        }
        friendsLevelPlayInfo.Clear();
        int nFriendsLevelPlayInfo = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (var i = 0; i < nFriendsLevelPlayInfo; i++)
        {
            ushort linkKeyElement = XDR.Translator.Serializer.LoadUShort(stream);
            FRIENDS_LEVEL_PLAYINFO dataElement = new FRIENDS_LEVEL_PLAYINFO();
            XDR.Translator.Serializer.LoadMessage(stream, dataElement);
            friendsLevelPlayInfo.Add(linkKeyElement, dataElement);
        }
        // The existing oUserMoneyInfo instance is passed in here. The dictionary values, by
        // contrast, each get a fresh object.
        XDR.Translator.Serializer.LoadMessage(stream, oUserMoneyInfo);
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
