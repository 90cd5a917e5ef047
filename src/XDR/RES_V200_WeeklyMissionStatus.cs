/*
 * Defines a response holding a ulong, a list of nested XDRMissionInstance messages and two uint
 * reward values. Save writes the optional identifier header, the ulong, a big-endian 4-byte count,
 * each mission in list order, and then the two uints. Load reads that same sequence, creating one
 * new mission object per element and filling it through Serializer.LoadMessage. GetLength adds up
 * the same pieces.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_V200_WeeklyMissionStatus : IMessage
    {
        public const int nMsgID = 137064106;

        private bool bSubMessageFlag;

        public RES_V200_WeeklyMissionStatus()
        {
            this.bSubMessageFlag = false;
        }

        public ulong endTimeMills;
        public List<XDRMissionInstance> missionList = new List<XDRMissionInstance>();
        public uint rewardTypeId;
        public uint rewardAmount;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_V200_WeeklyMissionStatus";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetULongLength(endTimeMills);
            // These 4 bytes cover the mission count that Save writes with stream.Write(int), ahead
            // of the per-mission message lengths.
            nLength += 4;
            foreach (var value in missionList)
            {
                nLength += Serializer.GetMessageLength(value);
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
            Serializer.SaveULong(stream, endTimeMills);
            // For three missions the count goes out as 00 00 00 03 in network byte order, and the
            // three bodies follow in list order.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(missionList.Count));
            foreach (var value in missionList)
            {
                Serializer.SaveMessage(stream, value);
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
                    throw new XDRException("RES_V200_WeeklyMissionStatus.Load() - Invalid message identifier");
                }
            }
            endTimeMills = Serializer.LoadULong(stream);
            // Clearing first means repeated Load calls on one instance never accumulate missions.
            missionList.Clear();
            // A count read as zero or negative skips the loop and leaves missionList empty;
            // reading then continues with rewardTypeId.
            int listSize2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int index2 = 0; index2 < listSize2; ++index2)
            {
                XDRMissionInstance value = new XDRMissionInstance();
                Serializer.LoadMessage(stream, value);
                missionList.Add(value);
            }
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
