/*
 * Defines a response carrying a single int, serialized after the optional big-endian identifier
 * header. GetLength, Save and Load each handle the header first and the int second.
 */
using System.IO;
using XDR.Translator;

namespace XDR
{
    public sealed class RES_LuckyBagNotify : IMessage
    {
        public const int nMsgID = 143030010;

        private bool bSubMessageFlag;

        public RES_LuckyBagNotify()
        {
            this.bSubMessageFlag = false;
        }

        public int luckyBagItemId;

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RES_LuckyBagNotify";
        }

        public override int GetLength()
        {
            int nLength = 0;
            // The header length is included only when Save will actually write the header, so the
            // reported length matches the bytes Save produces.
            if (!bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetIntLength(luckyBagItemId);
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveInt(stream, luckyBagItemId);
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID =
                    System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A stream that starts with any other identifier throws XDRException before the
                // int is read, so the field keeps its previous value.
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("RES_LuckyBagNotify.Load() - Invalid message identifier");
                }
            }
            // The int is read after the header check, in the same position where Save writes it.
            luckyBagItemId = Serializer.LoadInt(stream);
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
