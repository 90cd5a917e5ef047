/*
 * Defines a request message with no payload. Its serialized form is only the big-endian message
 * identifier: Save writes it, GetLength counts it and Load checks it. All three skip the
 * identifier while the sub-message flag is set.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class REQ_LineGame3rdAnniversaryPopupInfo : IMessage
    {
        public const int nMsgID = 207083386;

        private bool bSubMessageFlag;

        public REQ_LineGame3rdAnniversaryPopupInfo()
        {
            this.bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "REQ_LineGame3rdAnniversaryPopupInfo";
        }

        public override int GetLength()
        {
            int nLength = 0;
            // With the flag set the length is 0, which matches a Save that then writes nothing.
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
                // A mismatch means the stream holds some other message or is misaligned, so Load
                // throws instead of returning as if it had succeeded.
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("REQ_LineGame3rdAnniversaryPopupInfo.Load() - Invalid message identifier");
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
