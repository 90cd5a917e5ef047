/*
 * Defines a response with an int result code, seven uint fields and two booleans. Save writes them
 * after the optional identifier header in a fixed order, and Load reads them back in that same
 * order. GetLength adds up the same ten field sizes, plus the header when it is present. A field
 * that is added or moved has to be changed in all three methods, because Load assigns each value
 * by its position in the sequence.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_V200_EventLevelResult : IMessage
    {
        public const int nMsgID = 117917402;

        private bool bSubMessageFlag;

        public RES_V200_EventLevelResult()
        {
            this.bSubMessageFlag = false;
        }

        public int resultCode;
        /// <summary>
        /// REQ_V200_EventLevelResult holds levelId as a ushort, so this field is wider than the
        /// request's.
        /// </summary>
        public uint levelId;
        public uint score;
        public bool isComplete;
        public uint medal;
        public uint clearPoint;
        public uint clearRewardType;
        public uint clearRewardAmount;
        public bool isItemConsumeOnLevelStart;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_V200_EventLevelResult";
        }

        public override int GetLength()
        {
            int nLength = 0;
            // The header is counted only when this is not a sub-message, mirroring the same test
            // in Save and Load.
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetIntLength(resultCode);
            nLength += Serializer.GetUIntLength(levelId);
            nLength += Serializer.GetUIntLength(score);
            nLength += Serializer.GetBooleanLength(isComplete);
            nLength += Serializer.GetUIntLength(medal);
            nLength += Serializer.GetUIntLength(clearPoint);
            nLength += Serializer.GetUIntLength(clearRewardType);
            nLength += Serializer.GetUIntLength(clearRewardAmount);
            nLength += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            // resultCode is the only signed numeric field and goes through SaveInt, unlike the
            // uint fields after it.
            Serializer.SaveInt(stream, resultCode);
            Serializer.SaveUInt(stream, levelId);
            Serializer.SaveUInt(stream, score);
            Serializer.SaveBoolean(stream, isComplete);
            Serializer.SaveUInt(stream, medal);
            Serializer.SaveUInt(stream, clearPoint);
            Serializer.SaveUInt(stream, clearRewardType);
            Serializer.SaveUInt(stream, clearRewardAmount);
            Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("RES_V200_EventLevelResult.Load() - Invalid message identifier");
                }
            }
            // If the identifier check passes, every field is overwritten; if it throws, none are,
            // since the check comes first.
            resultCode = Serializer.LoadInt(stream);
            levelId = Serializer.LoadUInt(stream);
            score = Serializer.LoadUInt(stream);
            isComplete = Serializer.LoadBoolean(stream);
            medal = Serializer.LoadUInt(stream);
            clearPoint = Serializer.LoadUInt(stream);
            clearRewardType = Serializer.LoadUInt(stream);
            clearRewardAmount = Serializer.LoadUInt(stream);
            isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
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
