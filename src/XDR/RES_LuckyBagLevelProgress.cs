/*
 * Defines a response with two ints. After the optional identifier header, Save writes goal and
 * then count, and Load reads them in that same order. GetLength adds their sizes to the header
 * size.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_LuckyBagLevelProgress : IMessage
    {
        public const int nMsgID = 201317642;

        /// <summary>
        /// While set, the identifier header is left out of the stream, out of the length and out of
        /// the check in Load, so both sides must use the same setting.
        /// </summary>
        private bool bSubMessageFlag;

        public RES_LuckyBagLevelProgress()
        {
            this.bSubMessageFlag = false;
        }

        public int goal;
        public int count;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_LuckyBagLevelProgress";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetIntLength(goal);
            nLength += Serializer.GetIntLength(count);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveInt(stream, goal);
            Serializer.SaveInt(stream, count);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("RES_LuckyBagLevelProgress.Load() - Invalid message identifier");
                }
            }
            // The read order must stay goal then count; swapping it on one side alone would
            // silently exchange the two values rather than fail.
            goal = Serializer.LoadInt(stream);
            count = Serializer.LoadInt(stream);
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
