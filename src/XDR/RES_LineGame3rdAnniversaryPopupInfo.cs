/*
 * Defines a response carrying two longs, a list of nested COMMON_PROMOTION_ACHIVEMENT messages and
 * one nested RES_V170_WakeUpFriendsEventInfo message. Save writes the optional identifier header,
 * both longs, a big-endian element count, each list element and finally the nested message. Load
 * reads them back in exactly that order, and GetLength totals the same pieces. The field order in
 * the three methods has to stay identical for the bytes to round-trip.
 */
using System;
using System.IO;
using System.Collections.Generic;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_LineGame3rdAnniversaryPopupInfo : IMessage
    {
        public const int nMsgID = 134716314;

        private bool bSubMessageFlag;

        public RES_LineGame3rdAnniversaryPopupInfo()
        {
            this.bSubMessageFlag = false;
        }

        public long beginDate;
        public long endDate;
        public List<COMMON_PROMOTION_ACHIVEMENT> inviteProgress = new List<COMMON_PROMOTION_ACHIVEMENT>();
        /// <summary>
        /// Load reads into this existing object instead of creating a new one, so any reference
        /// already held to it sees the loaded values.
        /// </summary>
        public RES_V170_WakeUpFriendsEventInfo wakeUpProgress = new RES_V170_WakeUpFriendsEventInfo();

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_LineGame3rdAnniversaryPopupInfo";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetLongLength(beginDate);
            nLength += Serializer.GetLongLength(endDate);
            // These 4 bytes cover the list count that Save writes with stream.Write(int); each
            // element then adds its own message length.
            nLength += 4;
            foreach (var value in inviteProgress)
            {
                nLength += Serializer.GetMessageLength(value);
            }
            nLength += Serializer.GetMessageLength(wakeUpProgress);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveLong(stream, beginDate);
            Serializer.SaveLong(stream, endDate);
            // With two elements the count is written as 00 00 00 02, big-endian on any host, ahead
            // of the element bodies.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(inviteProgress.Count));
            foreach (var value in inviteProgress)
            {
                Serializer.SaveMessage(stream, value);
            }
            Serializer.SaveMessage(stream, wakeUpProgress);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("RES_LineGame3rdAnniversaryPopupInfo.Load() - Invalid message identifier");
                }
            }
            beginDate = Serializer.LoadLong(stream);
            endDate = Serializer.LoadLong(stream);
            // The list is cleared first so a reused instance holds only the elements from this
            // stream; a zero or negative count leaves it empty.
            inviteProgress.Clear();
            int listSize2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int index2 = 0; index2 < listSize2; ++index2)
            {
                COMMON_PROMOTION_ACHIVEMENT value = new COMMON_PROMOTION_ACHIVEMENT();
                Serializer.LoadMessage(stream, value);
                inviteProgress.Add(value);
            }
            Serializer.LoadMessage(stream, wakeUpProgress);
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
