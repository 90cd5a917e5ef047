/// <summary>
/// Defines request and response message classes that each turn themselves into bytes on a stream
/// and back through XDR.IMessage. Every class has the same shape: GetLength adds up the encoded
/// size, Save writes a message identifier and then the fields in a fixed order, and Load reads the
/// identifier, throws XDRException if it does not match, then reads the fields back in that same
/// order. List and dictionary counts are written directly as four-byte integers ahead of their
/// elements, while scalars, strings and nested messages go through XDR.Translator.Serializer. The
/// only state besides the payload is bSubMessageFlag, which, when set, removes the identifier from
/// all three operations, so the writer and the reader must agree on it.
/// </summary>
public sealed class REQ_V280_RubyGoodsList : XDR.IMessage {
 /// <summary>
 /// Identifier written first on the wire and compared in Load; each class here has a different
 /// value, so a stream written by one class is rejected by any other, and changing a value breaks
 /// exchange with a peer still using the old one.
 /// </summary>
 public const int nMsgID = 166915530;
 /// <summary>
 /// When true, GetLength, Save and Load all skip the identifier and handle only the body; it is not
 /// carried in the stream, so both sides must set it the same way or every later field is read four
 /// bytes out of step.
 /// </summary>
 private bool bSubMessageFlag;
 // Constructor
 public REQ_V280_RubyGoodsList() {
  // Starts as a top-level message, so the identifier is included until SetSubMessageFlag(true) is
  // called.
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "REQ_V280_RubyGoodsList";
 }
 /// <summary>
 /// With no payload fields, the length is only the identifier's size, or zero when the sub-message
 /// flag is set.
 /// </summary>
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   // The identifier goes through HostToNetworkOrder before BinaryWriter writes it, and Load
   // reverses this with NetworkToHostOrder; if only one side converted, the comparison in Load
   // would fail.
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   // ReadInt32 consumes exactly four bytes and throws EndOfStreamException if the stream ends
   // first, before the comparison is reached.
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    // For example, loading a stream that starts with RES_V280_RubyGoodsList's identifier 34691626
    // into this class compares it with 166915530 and throws here, with the stream already four
    // bytes further on.
    throw new XDR.XDRException("REQ_V280_RubyGoodsList.Load() - Invalid message identifier");
   }
  }
 }
 /// <summary>
 /// Call this before Save, Load or GetLength, because all three read the flag each time they run
 /// and it is never restored automatically.
 /// </summary>
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class RES_V280_RubyGoodsList : XDR.IMessage {
 public const int nMsgID = 34691626;
 private bool bSubMessageFlag;
 /// <summary>
 /// Created when the object is built, so GetLength and Save can enumerate it straight away; Load
 /// refills this same list object rather than replacing it.
 /// </summary>
 public System.Collections.Generic.List<XDRRubyGoodsComponent> rubyGoods = new System.Collections.Generic.List<XDRRubyGoodsComponent>();
 // Constructor
 public RES_V280_RubyGoodsList() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "RES_V280_RubyGoodsList";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // Adds four bytes for the element count, which Save writes directly with stream.Write as an
  // Int32 rather than through the Serializer.
  nLength += 4;
  foreach(XDR.IMessage msg in rubyGoods) {
   // For a list of three components the total is the identifier, plus 4, plus the three sizes that
   // GetMessageLength returns.
   nLength += XDR.Translator.Serializer.GetMessageLength(msg);
  }
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  // The count comes first so Load knows how many elements follow; with two components the stream
  // holds the count 2 and then the two encoded components.
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(rubyGoods.Count));
  foreach(XDR.IMessage msg in rubyGoods) {
   XDR.Translator.Serializer.SaveMessage(stream, msg);
  }
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("RES_V280_RubyGoodsList.Load() - Invalid message identifier");
   }
  }
  // Clearing first means loading into a reused instance replaces the old elements instead of
  // appending to them.
  rubyGoods.Clear();
  // A count of zero or less leaves the list empty, because the loop condition is false from the
  // start.
  int rubyGoodsSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < rubyGoodsSize; ++i) {
   // A new component for each element, so every list entry is its own object filled by
   // LoadMessage.
   XDRRubyGoodsComponent msg = new XDRRubyGoodsComponent();
   XDR.Translator.Serializer.LoadMessage(stream, msg);
   rubyGoods.Add(msg);
  }
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class REQ_V280_PurchaseResult : XDR.IMessage {
 public const int nMsgID = 161661610;
 private bool bSubMessageFlag;
 public long userNo;
 public string orderId;
 public string purchasedProductId;
 // Constructor
 public REQ_V280_PurchaseResult() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "REQ_V280_PurchaseResult";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // The three terms follow the order that Save writes and Load reads: userNo, then orderId, then
  // purchasedProductId.
  nLength += XDR.Translator.Serializer.GetLongLength(userNo);
  nLength += XDR.Translator.Serializer.GetStringLength(orderId, "utf-8");
  nLength += XDR.Translator.Serializer.GetStringLength(purchasedProductId, "utf-8");
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  // This order is the wire layout; Load reads in exactly this order, so reordering only one side
  // shifts every later field.
  XDR.Translator.Serializer.SaveLong(stream, userNo);
  // Both strings are passed the encoding name utf-8 here, in GetStringLength and in LoadString, so
  // the measured, written and read byte counts all use the same encoding.
  XDR.Translator.Serializer.SaveString(stream, orderId, "utf-8");
  XDR.Translator.Serializer.SaveString(stream, purchasedProductId, "utf-8");
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("REQ_V280_PurchaseResult.Load() - Invalid message identifier");
   }
  }
  // Reads in the order Save wrote, so userNo comes before the two strings.
  userNo = XDR.Translator.Serializer.LoadLong(stream);
  orderId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
  purchasedProductId = XDR.Translator.Serializer.LoadString(stream, "utf-8");
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class RES_V280_PurchaseResult : XDR.IMessage {
 public const int nMsgID = 7247770;
 private bool bSubMessageFlag;
 public int resultCode;
 public uint purchasedCount;
 public uint currentRuby;
 // Constructor
 public RES_V280_PurchaseResult() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "RES_V280_PurchaseResult";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // resultCode is measured as a signed int and the two counts as unsigned, matching the writer and
  // reader used for each in Save and Load.
  nLength += XDR.Translator.Serializer.GetIntLength(resultCode);
  nLength += XDR.Translator.Serializer.GetUIntLength(purchasedCount);
  nLength += XDR.Translator.Serializer.GetUIntLength(currentRuby);
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  // Each field is written with the Serializer method for its declared type, and Load uses the
  // reader with the matching name for the same field.
  XDR.Translator.Serializer.SaveInt(stream, resultCode);
  XDR.Translator.Serializer.SaveUInt(stream, purchasedCount);
  XDR.Translator.Serializer.SaveUInt(stream, currentRuby);
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("RES_V280_PurchaseResult.Load() - Invalid message identifier");
   }
  }
  // If any of these reads throws, the fields read before it keep their new values and later fields
  // keep their old ones.
  resultCode = XDR.Translator.Serializer.LoadInt(stream);
  purchasedCount = XDR.Translator.Serializer.LoadUInt(stream);
  currentRuby = XDR.Translator.Serializer.LoadUInt(stream);
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class RES_V280_PurchaseBonusNotify : XDR.IMessage {
 public const int nMsgID = 244781034;
 private bool bSubMessageFlag;
 /// <summary>
 /// Created when the object is built and filled in place by Load, so code holding a reference to
 /// reward sees the loaded values.
 /// </summary>
 public XDRFixedReward reward = new XDRFixedReward();
 // Constructor
 public RES_V280_PurchaseBonusNotify() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "RES_V280_PurchaseBonusNotify";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // The nested reward's size comes from GetMessageLength; this class adds only the optional
  // identifier to it.
  nLength += XDR.Translator.Serializer.GetMessageLength(reward);
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  // The reward is the whole body, so the encoded message is the identifier followed directly by
  // the reward's bytes.
  XDR.Translator.Serializer.SaveMessage(stream, reward);
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("RES_V280_PurchaseBonusNotify.Load() - Invalid message identifier");
   }
  }
  // Loads into the existing reward object rather than creating a new one.
  XDR.Translator.Serializer.LoadMessage(stream, reward);
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class RES_V160_EventStatus : XDR.IMessage {
 public const int nMsgID = 168907930;
 private bool bSubMessageFlag;
 public bool isEnableCashBackEvent;
 public bool isEnableItemDiscountEvent;
 public bool isEnableItemBonusEvent;
 public bool isEnableOvenChanceEvent;
 public bool isEnableOvenDiscountEvent;
 public bool isEnableHeartDiscountEvent;
 public bool isEnableHeartTimeGoodsEvent;
 public bool isEnableLinePOPCollaboEvent;
 /// <summary>
 /// Both id lists are created when the object is built, and Load clears each one before refilling
 /// it.
 /// </summary>
 public System.Collections.Generic.List<int> onSaleEventItemIds = new System.Collections.Generic.List<int>();
 public System.Collections.Generic.List<int> onBonusEventItemIds = new System.Collections.Generic.List<int>();
 // Constructor
 public RES_V160_EventStatus() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "RES_V160_EventStatus";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // The eight flags are measured, saved and loaded in the same fixed order, so a new flag must go
  // at the same position in all three methods.
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableCashBackEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableItemDiscountEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableItemBonusEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableOvenChanceEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableOvenDiscountEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableHeartDiscountEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableHeartTimeGoodsEvent);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isEnableLinePOPCollaboEvent);
  // Four bytes for the onSaleEventItemIds count, then one int length per id; the same pattern
  // repeats below for onBonusEventItemIds.
  nLength += 4;
  foreach(int v in onSaleEventItemIds) {
   nLength += XDR.Translator.Serializer.GetIntLength(v);
  }
  nLength += 4;
  foreach(int v in onBonusEventItemIds) {
   nLength += XDR.Translator.Serializer.GetIntLength(v);
  }
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableCashBackEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableItemDiscountEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableItemBonusEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableOvenChanceEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableOvenDiscountEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableHeartDiscountEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableHeartTimeGoodsEvent);
  XDR.Translator.Serializer.SaveBoolean(stream, isEnableLinePOPCollaboEvent);
  // The sale list's count and ids are written before the bonus list's, and Load reads them in that
  // order.
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(onSaleEventItemIds.Count));
  foreach(int v in onSaleEventItemIds) {
   XDR.Translator.Serializer.SaveInt(stream, v);
  }
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(onBonusEventItemIds.Count));
  foreach(int v in onBonusEventItemIds) {
   XDR.Translator.Serializer.SaveInt(stream, v);
  }
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("RES_V160_EventStatus.Load() - Invalid message identifier");
   }
  }
  isEnableCashBackEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableItemDiscountEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableItemBonusEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableOvenChanceEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableOvenDiscountEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableHeartDiscountEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableHeartTimeGoodsEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  isEnableLinePOPCollaboEvent = XDR.Translator.Serializer.LoadBoolean(stream);
  // Each list is cleared just before its own count is read, so if reading stops partway the flags
  // and any earlier list have already been overwritten.
  onSaleEventItemIds.Clear();
  int onSaleEventItemIdsSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < onSaleEventItemIdsSize; ++i) {
   // With a count of 2 the loop reads two ints, so ids 5 and 9 on the wire become the list [5, 9]
   // in stream order.
   int v = XDR.Translator.Serializer.LoadInt(stream);
   onSaleEventItemIds.Add(v);
  }
  onBonusEventItemIds.Clear();
  // The bonus list's count sits right after the last sale id, so its position depends on the sale
  // count being read correctly.
  int onBonusEventItemIdsSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < onBonusEventItemIdsSize; ++i) {
   int v = XDR.Translator.Serializer.LoadInt(stream);
   onBonusEventItemIds.Add(v);
  }
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class REQ_V170_EventStageInfo : XDR.IMessage {
 public const int nMsgID = 102215386;
 private bool bSubMessageFlag;
 // Constructor
 public REQ_V170_EventStageInfo() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "REQ_V170_EventStageInfo";
 }
 /// <summary>
 /// Only the optional identifier is counted, because this request has no payload fields.
 /// </summary>
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   // With the sub-message flag set this writes nothing at all.
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   // Only the identifier is checked; any bytes after it are left in the stream for the caller.
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("REQ_V170_EventStageInfo.Load() - Invalid message identifier");
   }
  }
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class RES_V170_EventStageInfo : XDR.IMessage {
 public const int nMsgID = 82251354;
 private bool bSubMessageFlag;
 public uint eventStageSeq;
 public bool isJoined;
 public bool hasDivision;
 /// <summary>
 /// Each entry is encoded as its uint key followed by its XDRRangedValue message.
 /// </summary>
 public System.Collections.Generic.Dictionary<uint, XDRRangedValue> rankingDivisionMap = new System.Collections.Generic.Dictionary<uint, XDRRangedValue>();
 public ulong beginDateTime;
 public ulong endDateTime;
 // Constructor
 public RES_V170_EventStageInfo() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "RES_V170_EventStageInfo";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  nLength += XDR.Translator.Serializer.GetUIntLength(eventStageSeq);
  nLength += XDR.Translator.Serializer.GetBooleanLength(isJoined);
  nLength += XDR.Translator.Serializer.GetBooleanLength(hasDivision);
  // Four bytes for the map's entry count, then the key and value size of each entry.
  nLength += 4;
  foreach(System.Collections.Generic.KeyValuePair<uint, XDRRangedValue> kvp in rankingDivisionMap) {
   nLength += XDR.Translator.Serializer.GetUIntLength(kvp.Key);
   nLength += XDR.Translator.Serializer.GetMessageLength(kvp.Value);
  }
  nLength += XDR.Translator.Serializer.GetULongLength(beginDateTime);
  nLength += XDR.Translator.Serializer.GetULongLength(endDateTime);
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  XDR.Translator.Serializer.SaveUInt(stream, eventStageSeq);
  XDR.Translator.Serializer.SaveBoolean(stream, isJoined);
  XDR.Translator.Serializer.SaveBoolean(stream, hasDivision);
  // The count is taken from the dictionary just before it is enumerated, so both describe the same
  // set of entries.
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(rankingDivisionMap.Count));
  // Entries are written in the dictionary's enumeration order; Load rebuilds the same key-value
  // pairs but does not rely on their order.
  foreach(System.Collections.Generic.KeyValuePair<uint, XDRRangedValue> kvp in rankingDivisionMap) {
   XDR.Translator.Serializer.SaveUInt(stream, kvp.Key);
   XDR.Translator.Serializer.SaveMessage(stream, kvp.Value);
  }
  XDR.Translator.Serializer.SaveULong(stream, beginDateTime);
  XDR.Translator.Serializer.SaveULong(stream, endDateTime);
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("RES_V170_EventStageInfo.Load() - Invalid message identifier");
   }
  }
  eventStageSeq = XDR.Translator.Serializer.LoadUInt(stream);
  isJoined = XDR.Translator.Serializer.LoadBoolean(stream);
  hasDivision = XDR.Translator.Serializer.LoadBoolean(stream);
  // Clearing first stops entries from an earlier load staying in the map.
  rankingDivisionMap.Clear();
  int rankingDivisionMapSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < rankingDivisionMapSize; ++i) {
   uint k = XDR.Translator.Serializer.LoadUInt(stream);
   XDRRangedValue v = new XDRRangedValue();
   XDR.Translator.Serializer.LoadMessage(stream, v);
   // Dictionary.Add throws ArgumentException if the stream holds the same key twice, which stops
   // Load with the map only partly filled.
   rankingDivisionMap.Add(k, v);
  }
  // The two timestamps come after the map, so they are found only after every map entry has been
  // read in full.
  beginDateTime = XDR.Translator.Serializer.LoadULong(stream);
  endDateTime = XDR.Translator.Serializer.LoadULong(stream);
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class REQ_V170_EventStageLobbyInfo : XDR.IMessage {
 public const int nMsgID = 197035866;
 private bool bSubMessageFlag;
 // Constructor
 public REQ_V170_EventStageLobbyInfo() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "REQ_V170_EventStageLobbyInfo";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // No payload, so the length is the identifier's size or zero.
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("REQ_V170_EventStageLobbyInfo.Load() - Invalid message identifier");
   }
  }
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class RES_V170_EventStageLobbyInfo : XDR.IMessage {
 public const int nMsgID = 266409370;
 private bool bSubMessageFlag;
 public ulong remainTimeMills;
 public uint myRanking;
 public uint myPoint;
 public bool hasDivision;
 public uint myDivisionId;
 public System.Collections.Generic.Dictionary<uint, uint> levelPlayInfo = new System.Collections.Generic.Dictionary<uint, uint>();
 public System.Collections.Generic.Dictionary<uint, XDRFixedReward> levelClearRewardMap = new System.Collections.Generic.Dictionary<uint, XDRFixedReward>();
 /// <summary>
 /// All three collections are created when the object is built, so GetLength and Save can enumerate
 /// them without a null check.
 /// </summary>
 public System.Collections.Generic.List<EVENT_LEVEL_SCORE_RANKING_PROFILE> lstLevelScoreRanking = new System.Collections.Generic.List<EVENT_LEVEL_SCORE_RANKING_PROFILE>();
 // Constructor
 public RES_V170_EventStageLobbyInfo() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "RES_V170_EventStageLobbyInfo";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // The five scalar fields come first in this order, then the three collections, each with its own
  // four-byte count.
  nLength += XDR.Translator.Serializer.GetULongLength(remainTimeMills);
  nLength += XDR.Translator.Serializer.GetUIntLength(myRanking);
  nLength += XDR.Translator.Serializer.GetUIntLength(myPoint);
  nLength += XDR.Translator.Serializer.GetBooleanLength(hasDivision);
  nLength += XDR.Translator.Serializer.GetUIntLength(myDivisionId);
  // Each entry of levelPlayInfo adds a key length and a value length, both measured as uint.
  nLength += 4;
  foreach(System.Collections.Generic.KeyValuePair<uint, uint> kvp in levelPlayInfo) {
   nLength += XDR.Translator.Serializer.GetUIntLength(kvp.Key);
   nLength += XDR.Translator.Serializer.GetUIntLength(kvp.Value);
  }
  nLength += 4;
  foreach(System.Collections.Generic.KeyValuePair<uint, XDRFixedReward> kvp in levelClearRewardMap) {
   nLength += XDR.Translator.Serializer.GetUIntLength(kvp.Key);
   nLength += XDR.Translator.Serializer.GetMessageLength(kvp.Value);
  }
  // The ranking list adds only the message length of each profile after its count.
  nLength += 4;
  foreach(XDR.IMessage msg in lstLevelScoreRanking) {
   nLength += XDR.Translator.Serializer.GetMessageLength(msg);
  }
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  XDR.Translator.Serializer.SaveULong(stream, remainTimeMills);
  XDR.Translator.Serializer.SaveUInt(stream, myRanking);
  XDR.Translator.Serializer.SaveUInt(stream, myPoint);
  XDR.Translator.Serializer.SaveBoolean(stream, hasDivision);
  XDR.Translator.Serializer.SaveUInt(stream, myDivisionId);
  // Each collection is written as its count followed by its entries, in the order levelPlayInfo,
  // levelClearRewardMap, lstLevelScoreRanking, which Load reads in the same order.
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(levelPlayInfo.Count));
  foreach(System.Collections.Generic.KeyValuePair<uint, uint> kvp in levelPlayInfo) {
   XDR.Translator.Serializer.SaveUInt(stream, kvp.Key);
   XDR.Translator.Serializer.SaveUInt(stream, kvp.Value);
  }
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(levelClearRewardMap.Count));
  foreach(System.Collections.Generic.KeyValuePair<uint, XDRFixedReward> kvp in levelClearRewardMap) {
   XDR.Translator.Serializer.SaveUInt(stream, kvp.Key);
   XDR.Translator.Serializer.SaveMessage(stream, kvp.Value);
  }
  stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstLevelScoreRanking.Count));
  foreach(XDR.IMessage msg in lstLevelScoreRanking) {
   XDR.Translator.Serializer.SaveMessage(stream, msg);
  }
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("RES_V170_EventStageLobbyInfo.Load() - Invalid message identifier");
   }
  }
  remainTimeMills = XDR.Translator.Serializer.LoadULong(stream);
  myRanking = XDR.Translator.Serializer.LoadUInt(stream);
  myPoint = XDR.Translator.Serializer.LoadUInt(stream);
  hasDivision = XDR.Translator.Serializer.LoadBoolean(stream);
  myDivisionId = XDR.Translator.Serializer.LoadUInt(stream);
  // For a count of 3, three key-value pairs are read, each key directly followed by its value.
  levelPlayInfo.Clear();
  int levelPlayInfoSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < levelPlayInfoSize; ++i) {
   uint k = XDR.Translator.Serializer.LoadUInt(stream);
   uint v = XDR.Translator.Serializer.LoadUInt(stream);
   // A repeated key makes Add throw ArgumentException, ending Load before the reward map and
   // ranking list are read.
   levelPlayInfo.Add(k, v);
  }
  levelClearRewardMap.Clear();
  int levelClearRewardMapSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < levelClearRewardMapSize; ++i) {
   uint k = XDR.Translator.Serializer.LoadUInt(stream);
   // A new reward object for each key, so map values are never shared between entries.
   XDRFixedReward v = new XDRFixedReward();
   XDR.Translator.Serializer.LoadMessage(stream, v);
   levelClearRewardMap.Add(k, v);
  }
  // The ranking list is read last, after both maps; its elements are new profile objects filled by
  // LoadMessage.
  lstLevelScoreRanking.Clear();
  int lstLevelScoreRankingSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
  for (int i = 0; i < lstLevelScoreRankingSize; ++i) {
   EVENT_LEVEL_SCORE_RANKING_PROFILE msg = new EVENT_LEVEL_SCORE_RANKING_PROFILE();
   XDR.Translator.Serializer.LoadMessage(stream, msg);
   lstLevelScoreRanking.Add(msg);
  }
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  return bSubMessageFlag;
 }
}
public sealed class REQ_V170_EventStageJoin : XDR.IMessage {
 public const int nMsgID = 97750410;
 private bool bSubMessageFlag;
 public uint eventStageSeq;
 public bool useVirtualProfile;
 public string profileImageURL;
 public string nickname;
 // Constructor
 public REQ_V170_EventStageJoin() {
  bSubMessageFlag = false;
 }
 public override int GetID() {
  return nMsgID;
 }
 public override string GetName() {
  return "REQ_V170_EventStageJoin";
 }
 public override int GetLength() {
  int nLength = 0;
  if (!bSubMessageFlag) {
   nLength += XDR.Translator.Serializer.GetIntLength(nMsgID);
  }
  // The sequence number and the profile choice come before the two strings, matching the order in
  // Save and Load.
  nLength += XDR.Translator.Serializer.GetUIntLength(eventStageSeq);
  nLength += XDR.Translator.Serializer.GetBooleanLength(useVirtualProfile);
  nLength += XDR.Translator.Serializer.GetStringLength(profileImageURL, "utf-8");
  nLength += XDR.Translator.Serializer.GetStringLength(nickname, "utf-8");
  return nLength;
 }
 public override void Save(System.IO.BinaryWriter stream) {
  if (!bSubMessageFlag) {
   stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
  }
  XDR.Translator.Serializer.SaveUInt(stream, eventStageSeq);
  XDR.Translator.Serializer.SaveBoolean(stream, useVirtualProfile);
  // Both strings are written with utf-8, and LoadString is passed the same encoding name when
  // reading them back.
  XDR.Translator.Serializer.SaveString(stream, profileImageURL, "utf-8");
  XDR.Translator.Serializer.SaveString(stream, nickname, "utf-8");
 }
 public override void Load(System.IO.BinaryReader stream) {
  if (!bSubMessageFlag) {
   int nTempMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
   if (nTempMsgID != nMsgID) {
    throw new XDR.XDRException("REQ_V170_EventStageJoin.Load() - Invalid message identifier");
   }
  }
  // Reads in the order Save wrote: eventStageSeq, useVirtualProfile, profileImageURL, then
  // nickname.
  eventStageSeq = XDR.Translator.Serializer.LoadUInt(stream);
  useVirtualProfile = XDR.Translator.Serializer.LoadBoolean(stream);
  profileImageURL = XDR.Translator.Serializer.LoadString(stream, "utf-8");
  nickname = XDR.Translator.Serializer.LoadString(stream, "utf-8");
 }
 public override void SetSubMessageFlag(bool bSubMessageFlag) {
  this.bSubMessageFlag = bSubMessageFlag;
 }
 public override bool GetSubMessageFlag() {
  // Returns the flag as last set, which tells the caller whether Save and Load include the
  // identifier.
  return bSubMessageFlag;
 }
}
