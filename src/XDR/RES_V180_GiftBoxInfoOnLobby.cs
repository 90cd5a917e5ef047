/*
 * Defines a response carrying one long, written and read after the optional big-endian identifier
 * header. GetLength reports the header size plus the long's size, or the long's size alone while
 * the sub-message flag is set.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_V180_GiftBoxInfoOnLobby : IMessage
    {
        public const int nMsgID = 85126650;

        /// <summary>
        /// This must match between writer and reader. Otherwise the reader either takes the first 4
        /// bytes of the long as an identifier or treats the header as part of the long.
        /// </summary>
        private bool bSubMessageFlag;

        public RES_V180_GiftBoxInfoOnLobby()
        {
            this.bSubMessageFlag = false;
        }

        public long remainTime;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_V180_GiftBoxInfoOnLobby";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetLongLength(remainTime);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveLong(stream, remainTime);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    // On a mismatch remainTime is left untouched, because the exception is thrown
                    // before it is read.
                    throw new XDRException("RES_V180_GiftBoxInfoOnLobby.Load() - Invalid message identifier");
                }
            }
            remainTime = Serializer.LoadLong(stream);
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
