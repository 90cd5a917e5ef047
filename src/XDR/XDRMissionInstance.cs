/*
 * Defines a mission record with eight uint fields, a boolean, a UTF-8 string and two uint lists,
 * serialized behind the optional big-endian identifier header. Save writes the scalars and the
 * string, then each list as a 4-byte big-endian count followed by its elements, then the two
 * trailing uints. Load reads the same sequence, and GetLength sums the same parts.
 * RES_V200_WeeklyMissionStatus saves these records one after another as list elements, so a layout
 * change here also changes that response's serialized form.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

namespace XDR
{
    public sealed class XDRMissionInstance : IMessage
    {
        public const int nMsgID = 91292458;

        /// <summary>
        /// When true, the identifier header is omitted everywhere in this class, so reader and
        /// writer must agree on it.
        /// </summary>
        private bool bSubMessageFlag;

        public XDRMissionInstance()
        {
            this.bSubMessageFlag = false;
        }

        public uint missionType;
        public uint blockType;
        public uint hyperType;
        public uint progress;
        public uint goal;
        public bool isComplete;
        public uint missionLevelRangeBegin;
        /// <summary>
        /// This string is written and read as UTF-8 through Serializer. All three methods name the
        /// encoding explicitly, so a change must be made in GetLength, Save and Load together.
        /// </summary>
        public string targetLevelCondition;
        public List<uint> targetLevels = new List<uint>();
        public List<uint> clearedLevels = new List<uint>();
        public uint rewardTypeId;
        public uint rewardAmount;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "XDRMissionInstance";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetUIntLength(missionType);
            nLength += Serializer.GetUIntLength(blockType);
            nLength += Serializer.GetUIntLength(hyperType);
            nLength += Serializer.GetUIntLength(progress);
            nLength += Serializer.GetUIntLength(goal);
            nLength += Serializer.GetBooleanLength(isComplete);
            nLength += Serializer.GetUIntLength(missionLevelRangeBegin);
            nLength += Serializer.GetStringLength(targetLevelCondition, "utf-8");
            // Each list adds 4 bytes for its count plus one uint length per element; a list of two
            // levels adds 4 plus two uint sizes.
            nLength += 4;
            foreach (var value in targetLevels)
            {
                nLength += Serializer.GetUIntLength(value);
            }
            nLength += 4;
            foreach (var value in clearedLevels)
            {
                nLength += Serializer.GetUIntLength(value);
            }
            nLength += Serializer.GetUIntLength(rewardTypeId);
            nLength += Serializer.GetUIntLength(rewardAmount);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveUInt(stream, missionType);
            Serializer.SaveUInt(stream, blockType);
            Serializer.SaveUInt(stream, hyperType);
            Serializer.SaveUInt(stream, progress);
            Serializer.SaveUInt(stream, goal);
            Serializer.SaveBoolean(stream, isComplete);
            Serializer.SaveUInt(stream, missionLevelRangeBegin);
            Serializer.SaveString(stream, targetLevelCondition, "utf-8");
            // The count precedes the elements in network byte order, so two target levels write 00
            // 00 00 02 and then the two values.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(targetLevels.Count));
            foreach (var value in targetLevels)
            {
                Serializer.SaveUInt(stream, value);
            }
            // clearedLevels follows targetLevels directly with its own count, and Load must read
            // them in this same order.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(clearedLevels.Count));
            foreach (var value in clearedLevels)
            {
                Serializer.SaveUInt(stream, value);
            }
            Serializer.SaveUInt(stream, rewardTypeId);
            Serializer.SaveUInt(stream, rewardAmount);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("XDRMissionInstance.Load() - Invalid message identifier");
                }
            }
            missionType = Serializer.LoadUInt(stream);
            blockType = Serializer.LoadUInt(stream);
            hyperType = Serializer.LoadUInt(stream);
            progress = Serializer.LoadUInt(stream);
            goal = Serializer.LoadUInt(stream);
            isComplete = Serializer.LoadBoolean(stream);
            missionLevelRangeBegin = Serializer.LoadUInt(stream);
            targetLevelCondition = Serializer.LoadString(stream, "utf-8");
            // Each list is cleared before reading so a reused instance does not keep levels from
            // an earlier Load.
            targetLevels.Clear();
            // A zero or negative count yields an empty list, and reading moves on to the next
            // field.
            int listSize2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int index2 = 0; index2 < listSize2; ++index2)
            {
                uint value;
                value = Serializer.LoadUInt(stream);
                targetLevels.Add(value);
            }
            clearedLevels.Clear();
            int listSize3 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int index3 = 0; index3 < listSize3; ++index3)
            {
                uint value;
                value = Serializer.LoadUInt(stream);
                clearedLevels.Add(value);
            }
            // The reward values come last, after both lists, so a miscounted list would shift
            // them.
            rewardTypeId = Serializer.LoadUInt(stream);
            rewardAmount = Serializer.LoadUInt(stream);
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
