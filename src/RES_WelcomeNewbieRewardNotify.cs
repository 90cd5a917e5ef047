/// <summary>
/// Serializes a notification holding a list of XDRFixedReward messages. After the optional
/// message-ID header, Save writes the reward count as a big-endian 32-bit int and then each reward
/// as a nested message. Load clears the list, reads the count and creates a new XDRFixedReward for
/// each entry. GetLength adds the count's four bytes and every reward's message length.
/// </summary>
public sealed class RES_WelcomeNewbieRewardNotify : XDR.IMessage
{
    public const int nMsgID = 71009002;
    private bool bSubMessageFlag;
    public System.Collections.Generic.List<XDRFixedReward> rewards = new System.Collections.Generic.List<XDRFixedReward>();
    public RES_WelcomeNewbieRewardNotify()
    {
        bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override string GetName()
    {
        return "RES_WelcomeNewbieRewardNotify";
    }
    public override int GetLength()
    {
        int nLength = 0;
        if (!bSubMessageFlag)
        {
            nLength = nLength + XDR.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLength = nLength + sizeof(int);
        // Rewards are iterated as XDR.IMessage, since only the interface methods are needed for
        // sizing and saving.
        foreach (XDR.IMessage message in rewards)
        {
            nLength = nLength + XDR.Translator.Serializer.GetMessageLength(message);
        }
        return nLength;
    }
    public override void Save(System.IO.BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(rewards.Count));
        foreach (XDR.IMessage message in rewards)
        {
            XDR.Translator.Serializer.SaveMessage(stream, message);
        }
    }
    public override void Load(System.IO.BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int id = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new XDR.XDRException("RES_WelcomeNewbieRewardNotify.Load() - Invalid message identifier");
            }
        }
        // Clearing before reading means a reused instance ends up with only the rewards from this
        // stream.
        rewards.Clear();
        int nCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A count of zero or below yields an empty list.
        for (var i = 0; i < nCount; i++)
        {
            XDRFixedReward messageElement = new XDRFixedReward();
            XDR.Translator.Serializer.LoadMessage(stream, messageElement);
            rewards.Add(messageElement);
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
