/*
 * Defines a request holding two longs, two UTF-8 strings, level outcome values, a ushort-keyed map
 * of USER_ITEM messages, a ushort list, a boolean and a nested XDRInGameStat message. Save writes
 * an optional big-endian identifier header, then every field in a fixed order, and Load reads them
 * back in that same order. GetLength totals the same pieces, and each collection is prefixed with
 * a 4-byte big-endian element count. A change to field order has to be made in all three methods
 * together, because Load assigns each value by its position alone.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

namespace XDR
{
    public sealed class REQ_V200_EventLevelResult : IMessage
    {
        public const int nMsgID = 27618618;

        /// <summary>
        /// When true, the identifier header is neither written, counted nor checked. Writer and
        /// reader must agree on this flag, or the reader ends up 4 bytes out of step.
        /// </summary>
        private bool bSubMessageFlag;

        public REQ_V200_EventLevelResult()
        {
            this.bSubMessageFlag = false;
        }

        public long userNo;
        public long txId;
        public string displayName;
        public string pictureUrl;
        public ushort levelId;
        public bool isComplete;
        public uint medal;
        public uint score;
        /// <summary>
        /// Entries are written in the dictionary's enumeration order. Load rebuilds the map by key,
        /// so that order does not affect the loaded result.
        /// </summary>
        public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();
        public List<ushort> equippedItemIdList = new List<ushort>();
        /// <summary>
        /// Load reads into this existing instance instead of creating a new one; Save and GetLength
        /// also use it directly.
        /// </summary>
        public XDRInGameStat inGameStat = new XDRInGameStat();
        public bool isItemConsumeOnLevelStart;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "REQ_V200_EventLevelResult";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetLongLength(userNo);
            nLength += Serializer.GetLongLength(txId);
            nLength += Serializer.GetStringLength(displayName, "utf-8");
            nLength += Serializer.GetStringLength(pictureUrl, "utf-8");
            nLength += Serializer.GetUShortLength(levelId);
            nLength += Serializer.GetBooleanLength(isComplete);
            nLength += Serializer.GetUIntLength(medal);
            nLength += Serializer.GetUIntLength(score);
            // These 4 bytes cover the element count that Save writes with stream.Write(int). Each
            // entry then adds its ushort key and its nested message length.
            nLength += 4;
            foreach (var value in lstUserItem)
            {
                nLength += Serializer.GetUShortLength(value.Key);
                nLength += Serializer.GetMessageLength(value.Value);
            }
            nLength += 4;
            foreach (var value in equippedItemIdList)
            {
                nLength += Serializer.GetUShortLength(value);
            }
            nLength += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
            nLength += Serializer.GetMessageLength(inGameStat);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveLong(stream, userNo);
            Serializer.SaveLong(stream, txId);
            Serializer.SaveString(stream, displayName, "utf-8");
            Serializer.SaveString(stream, pictureUrl, "utf-8");
            Serializer.SaveUShort(stream, levelId);
            Serializer.SaveBoolean(stream, isComplete);
            Serializer.SaveUInt(stream, medal);
            Serializer.SaveUInt(stream, score);
            // The count is converted to network byte order, so 3 entries go out as bytes 00 00 00
            // 03 whatever the host endianness.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstUserItem.Count));
            foreach (var value in lstUserItem)
            {
                Serializer.SaveUShort(stream, value.Key);
                Serializer.SaveMessage(stream, value.Value);
            }
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(equippedItemIdList.Count));
            foreach (var value in equippedItemIdList)
            {
                Serializer.SaveUShort(stream, value);
            }
            Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
            Serializer.SaveMessage(stream, inGameStat);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("REQ_V200_EventLevelResult.Load() - Invalid message identifier");
                }
            }
            userNo = Serializer.LoadLong(stream);
            txId = Serializer.LoadLong(stream);
            displayName = Serializer.LoadString(stream, "utf-8");
            pictureUrl = Serializer.LoadString(stream, "utf-8");
            levelId = Serializer.LoadUShort(stream);
            isComplete = Serializer.LoadBoolean(stream);
            medal = Serializer.LoadUInt(stream);
            score = Serializer.LoadUInt(stream);
            // Clearing first keeps a reused instance from mixing old entries with the ones being
            // read.
            lstUserItem.Clear();
            // A count of zero or a negative count leaves the map empty, since the loop body never
            // runs.
            int mapSize3 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int index3 = 0; index3 < mapSize3; ++index3)
            {
                ushort key3;
                key3 = Serializer.LoadUShort(stream);
                // Each entry gets a fresh USER_ITEM, so no two entries share an instance.
                USER_ITEM value3 = new USER_ITEM();
                Serializer.LoadMessage(stream, value3);
                // Dictionary.Add throws when the key is already present, so a duplicate key aborts
                // Load partway and leaves the later fields unread.
                lstUserItem.Add(key3, value3);
            }
            equippedItemIdList.Clear();
            int listSize4 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int index4 = 0; index4 < listSize4; ++index4)
            {
                ushort value4;
                value4 = Serializer.LoadUShort(stream);
                equippedItemIdList.Add(value4);
            }
            isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
            // The nested stats are read last, matching their position after the consume flag in
            // Save.
            Serializer.LoadMessage(stream, inGameStat);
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
}
