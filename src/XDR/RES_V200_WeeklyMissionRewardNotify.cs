/*
 * Defines a response with a boolean and two uint values. After the optional big-endian identifier
 * header, Save writes isAllComplete, rewardType and rewardAmount in that order. Load reads them
 * back in the same order, and GetLength sums the same sizes.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_V200_WeeklyMissionRewardNotify : IMessage
    {
        public const int nMsgID = 129638938;

        /// <summary>
        /// This is set through SetSubMessageFlag. When true, the 4-byte identifier is neither
        /// written nor expected, so a reader must be set up the same way as the writer.
        /// </summary>
        private bool bSubMessageFlag;

        public RES_V200_WeeklyMissionRewardNotify()
        {
            this.bSubMessageFlag = false;
        }

        public bool isAllComplete;
        public uint rewardType;
        public uint rewardAmount;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_V200_WeeklyMissionRewardNotify";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            // Each field's size comes from the matching Serializer length helper, which keeps this
            // total in step with the Save calls below.
            nLength += Serializer.GetBooleanLength(isAllComplete);
            nLength += Serializer.GetUIntLength(rewardType);
            nLength += Serializer.GetUIntLength(rewardAmount);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveBoolean(stream, isAllComplete);
            Serializer.SaveUInt(stream, rewardType);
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
                    throw new XDRException("RES_V200_WeeklyMissionRewardNotify.Load() - Invalid message identifier");
                }
            }
            // Two uint values follow the boolean, so reading them in the wrong order would swap
            // type and amount without any error.
            isAllComplete = Serializer.LoadBoolean(stream);
            rewardType = Serializer.LoadUInt(stream);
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
