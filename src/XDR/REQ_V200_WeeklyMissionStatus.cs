/*
 * Defines a request with no payload whose only serialized content is the big-endian message
 * identifier. Save writes it, GetLength counts it and Load verifies it, and all three skip it
 * while the sub-message flag is set.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class REQ_V200_WeeklyMissionStatus : IMessage
    {
        public const int nMsgID = 147417018;

        /// <summary>
        /// Writer and reader must hold the same flag value; otherwise a reader that expects the
        /// header takes the next 4 bytes of the stream as the identifier.
        /// </summary>
        private bool bSubMessageFlag;

        public REQ_V200_WeeklyMissionStatus()
        {
            this.bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "REQ_V200_WeeklyMissionStatus";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // Any other value throws XDRException rather than letting the caller go on with a
                // mismatched stream.
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("REQ_V200_WeeklyMissionStatus.Load() - Invalid message identifier");
                }
            }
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
