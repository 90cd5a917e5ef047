/*
 * Defines request and response messages that convert lobby, level, puzzle-piece, ranking,
 * ingredient and atlas data to a binary stream and back. Every class follows one contract:
 * GetLength sums the byte size, Save writes the fields, and Load reads them back in exactly the
 * same order. These three methods must be changed together. Unless the sub-message flag is set,
 * each message starts with its 32-bit identifier in network byte order, and Load rejects a stream
 * whose identifier differs. Collections are written as a 32-bit big-endian count followed by their
 * elements, and nested records are handled by Serializer.SaveMessage and LoadMessage.
 */
using System;
using System.IO;
using XDR;
using XDR.Translator;

/// <summary>
/// Response carrying two uint ids, two Int64 values and two uint-keyed dictionaries of nested
/// records, written in that order after the optional identifier.
/// </summary>
public sealed class RES_V210_LobbyInfo : IMessage
{
  /// <summary>
  /// Written first by Save and compared by Load, so a reader can tell this message from the others
  /// in this file. Changing it breaks any peer that still expects the old value.
  /// </summary>
  public const int nMsgID = 252152922;
  /// <summary>
  /// When true, Save omits the leading identifier, Load skips it and GetLength leaves out its size.
  /// Writer and reader must agree on this flag, or every later field shifts by the identifier's
  /// width.
  /// </summary>
  bool bSubMessageFlag;

  /// <summary>
  /// Starts as a top-level message, so by default the identifier is written and checked.
  /// </summary>
  public RES_V210_LobbyInfo()
  {
    this.bSubMessageFlag = false;
  }

  public uint currentLevelId;
  public uint lastUnlockChapterId;
  public Int64 lastChapterUnlockDate;
  public Int64 lastBossSuggestionPurchaseDate;
  /// <summary>
  /// Written as a count followed by key/value pairs in the dictionary's enumeration order. The
  /// reader re-inserts by key, so it does not depend on that order.
  /// </summary>
  public System.Collections.Generic.Dictionary<uint, /* DTO */ LEVEL_PLAYINFO> levelPlayInfo = new System.Collections.Generic.Dictionary<uint, /* DTO */ LEVEL_PLAYINFO>();
  public System.Collections.Generic.Dictionary<uint, /* DTO */ FRIENDS_LEVEL_PLAYINFO> friendsLevelPlayInfo = new System.Collections.Generic.Dictionary<uint, /* DTO */ FRIENDS_LEVEL_PLAYINFO>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_V210_LobbyInfo";
  }

  /// <summary>
  /// Mirrors Save field by field, so it must equal the number of bytes Save produces for the same
  /// state. Any field added to Save needs a matching term here.
  /// </summary>
  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    length += Serializer.GetUIntLength(this.currentLevelId);
    length += Serializer.GetUIntLength(this.lastUnlockChapterId);
    length += Serializer.GetLongLength(this.lastChapterUnlockDate);
    length += Serializer.GetLongLength(this.lastBossSuggestionPurchaseDate);
    // Fixed 4 bytes for the int count that Save writes with BinaryWriter.Write(int) before the
    // entries. An empty dictionary still costs these 4 bytes.
    length += 4;
    foreach (System.Collections.Generic.KeyValuePair<uint, /* DTO */ LEVEL_PLAYINFO> item in this.levelPlayInfo)
    {
      length += Serializer.GetUIntLength(item.Key);
      length += Serializer.GetMessageLength(item.Value);
    }
    length += 4;
    foreach (System.Collections.Generic.KeyValuePair<uint, /* DTO */ FRIENDS_LEVEL_PLAYINFO> item in this.friendsLevelPlayInfo)
    {
      length += Serializer.GetUIntLength(item.Key);
      length += Serializer.GetMessageLength(item.Value);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      // HostToNetworkOrder makes the identifier big-endian. On a little-endian machine the four
      // bytes are reversed before BinaryWriter writes them.
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveUInt(stream, this.currentLevelId);
    Serializer.SaveUInt(stream, this.lastUnlockChapterId);
    Serializer.SaveLong(stream, this.lastChapterUnlockDate);
    Serializer.SaveLong(stream, this.lastBossSuggestionPurchaseDate);
    // The count goes out as a raw big-endian int. For example, two entries produce the bytes 00 00
    // 00 02 on any host.
    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.levelPlayInfo.Count));
    foreach (System.Collections.Generic.KeyValuePair<uint, /* DTO */ LEVEL_PLAYINFO> item in this.levelPlayInfo)
    {
      Serializer.SaveUInt(stream, item.Key);
      Serializer.SaveMessage(stream, item.Value);
    }
    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.friendsLevelPlayInfo.Count));
    foreach (System.Collections.Generic.KeyValuePair<uint, /* DTO */ FRIENDS_LEVEL_PLAYINFO> item in this.friendsLevelPlayInfo)
    {
      Serializer.SaveUInt(stream, item.Key);
      Serializer.SaveMessage(stream, item.Value);
    }
  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      // Undoes the byte-order conversion Save applied. On a mismatch, XDRException is thrown
      // before any field is assigned, so the object keeps its previous contents.
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_V210_LobbyInfo.Load() - Invalid message identifier");
      }
    }

    // Fields are read in the same order Save wrote them. Reordering either side misreads every
    // later value.
    this.currentLevelId = Serializer.LoadUInt(stream);
    this.lastUnlockChapterId = Serializer.LoadUInt(stream);
    this.lastChapterUnlockDate = Serializer.LoadLong(stream);
    this.lastBossSuggestionPurchaseDate = Serializer.LoadLong(stream);

    // Dictionary
    levelPlayInfo.Clear();
    // The dictionary was cleared just before this, so a reused instance holds only entries from
    // this stream. A zero or negative count leaves it empty, because the loop never runs.
    int lv1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv1; i++)
    {
      uint key = Serializer.LoadUInt(stream);
      // A fresh record is created for each entry, so no two keys share the same instance.
      LEVEL_PLAYINFO val = new /* DTO */ LEVEL_PLAYINFO();
      Serializer.LoadMessage(stream, val);
      // Dictionary.Add throws ArgumentException if the stream repeats a key, which aborts the load
      // with the dictionary only partly filled.
      this.levelPlayInfo.Add(key, val);
    }

    // Dictionary
    friendsLevelPlayInfo.Clear();
    // Read only after every levelPlayInfo entry has been consumed, because the second count
    // follows the first dictionary's last record on the stream.
    int lv2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv2; i++)
    {
      uint key = Serializer.LoadUInt(stream);
      FRIENDS_LEVEL_PLAYINFO val = new /* DTO */ FRIENDS_LEVEL_PLAYINFO();
      Serializer.LoadMessage(stream, val);
      this.friendsLevelPlayInfo.Add(key, val);
    }

  }

  /// <summary>
  /// Set this before calling GetLength, Save or Load, since each of them checks the flag first.
  /// </summary>
  public override void SetSubMessageFlag(bool bSubMessageFlag)
  {
    this.bSubMessageFlag = bSubMessageFlag;
  }

  public override bool GetSubMessageFlag()
  {
    return bSubMessageFlag;
  }
}

/// <summary>
/// Response holding one dictionary from uint keys to puzzle-piece records. On the wire it is the
/// optional identifier, a count, then a key and a nested record for each entry.
/// </summary>
public sealed class RES_V220_MinimonPuzzlePieceInfo : IMessage
{
  public const int nMsgID = 190846058;
  bool bSubMessageFlag;

  public RES_V220_MinimonPuzzlePieceInfo()
  {
    this.bSubMessageFlag = false;
  }

  public System.Collections.Generic.Dictionary<uint, /* DTO */ MINIMON_PUZZLE_PIECE_INFO> mapPiecesInfo = new System.Collections.Generic.Dictionary<uint, /* DTO */ MINIMON_PUZZLE_PIECE_INFO>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_V220_MinimonPuzzlePieceInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    // 4 bytes for the entry count, then for each entry the key size plus the nested record's own
    // GetMessageLength.
    length += 4;
    foreach (System.Collections.Generic.KeyValuePair<uint, /* DTO */ MINIMON_PUZZLE_PIECE_INFO> item in this.mapPiecesInfo)
    {
      length += Serializer.GetUIntLength(item.Key);
      length += Serializer.GetMessageLength(item.Value);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    // Written with a raw BinaryWriter.Write rather than a Serializer call, which is why GetLength
    // adds a literal 4 for it.
    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.mapPiecesInfo.Count));
    foreach (System.Collections.Generic.KeyValuePair<uint, /* DTO */ MINIMON_PUZZLE_PIECE_INFO> item in this.mapPiecesInfo)
    {
      Serializer.SaveUInt(stream, item.Key);
      Serializer.SaveMessage(stream, item.Value);
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_V220_MinimonPuzzlePieceInfo.Load() - Invalid message identifier");
      }
    }

    // Dictionary
    mapPiecesInfo.Clear();
    // Read with raw ReadInt32 plus byte-order conversion, mirroring the raw Write in Save rather
    // than going through Serializer.
    int lv =  System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv; i++)
    {
      uint key = Serializer.LoadUInt(stream);
      MINIMON_PUZZLE_PIECE_INFO val = new /* DTO */ MINIMON_PUZZLE_PIECE_INFO();
      Serializer.LoadMessage(stream, val);
      // A duplicate key in the stream makes Add throw, leaving mapPiecesInfo partly loaded.
      this.mapPiecesInfo.Add(key, val);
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

/// <summary>
/// Response mapping string keys to int values. Unlike the other dictionaries here, its keys are
/// variable-length UTF-8 strings, so its size depends on their content.
/// </summary>
public sealed class RES_V230_LobbyMinimonSimpleInfo : IMessage
{
  public const int nMsgID = 242839498;
  bool bSubMessageFlag;

  public RES_V230_LobbyMinimonSimpleInfo()
  {
    this.bSubMessageFlag = false;
  }

  public System.Collections.Generic.Dictionary<string, int> mapMinimonInfo = new System.Collections.Generic.Dictionary<string, int>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_V230_LobbyMinimonSimpleInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    length += 4;
    foreach (System.Collections.Generic.KeyValuePair<string, int> item in this.mapMinimonInfo)
    {
      // Key size follows the UTF-8 encoding, so for non-ASCII text it differs from the character
      // count. GetLength, Save and Load all pass the same encoding name and must keep doing so.
      length += Serializer.GetStringLength(item.Key, "utf-8");
      length += Serializer.GetIntLength(item.Value);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    // Count is the number of pairs, not bytes, so the reader must decode each string to find where
    // the next pair starts.
    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.mapMinimonInfo.Count));
    foreach (System.Collections.Generic.KeyValuePair<string, int> item in this.mapMinimonInfo)
    {
      Serializer.SaveString(stream, item.Key, "utf-8");
      Serializer.SaveInt(stream, item.Value);
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_V230_LobbyMinimonSimpleInfo.Load() - Invalid message identifier");
      }
    }

    // Dictionary
    mapMinimonInfo.Clear();
    int lv =  System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv; i++)
    {
      string key = Serializer.LoadString(stream, "utf-8");
      int val = Serializer.LoadInt(stream);
      // Add throws on a repeated key. String keys are compared with the dictionary's default
      // comparer, which is case-sensitive.
      this.mapMinimonInfo.Add(key, val);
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

/// <summary>
/// Request whose only body field is the UTF-8 string mid, written after the optional identifier.
/// </summary>
public sealed class REQ_V230_LobbyProfileDetailInfo : IMessage
{
  public const int nMsgID = 78915450;
  bool bSubMessageFlag;

  public REQ_V230_LobbyProfileDetailInfo()
  {
    this.bSubMessageFlag = false;
  }

  public string mid;

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "REQ_V230_LobbyProfileDetailInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    // The string's size comes from Serializer.GetStringLength under the same encoding that Save
    // passes, keeping the two in step.
    length += Serializer.GetStringLength(this.mid, "utf-8");

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveString(stream, this.mid, "utf-8");
  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("REQ_V230_LobbyProfileDetailInfo.Load() - Invalid message identifier");
      }
    }

    // Assigned directly from the stream, so a previous value is replaced, not merged.
    this.mid = Serializer.LoadString(stream, "utf-8");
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

/// <summary>
/// Response with a bool followed by one nested profile record.
/// </summary>
public sealed class RES_V230_LobbyProfileDetailInfo : IMessage
{
  public const int nMsgID = 169708714;
  bool bSubMessageFlag;

  public RES_V230_LobbyProfileDetailInfo()
  {
    this.bSubMessageFlag = false;
  }

  public bool heartSent;
  /// <summary>
  /// Created up front so Load can fill it in place and a freshly constructed message already has a
  /// record to measure and save.
  /// </summary>
  public LOBBY_PROFILE_USER_INFO profileInfo = new LOBBY_PROFILE_USER_INFO();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_V230_LobbyProfileDetailInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    // The bool's size comes from Serializer.GetBooleanLength, which must match what
    // Serializer.SaveBoolean writes.
    length += Serializer.GetBooleanLength(this.heartSent);
    length += Serializer.GetMessageLength(this.profileInfo);

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveBoolean(stream, this.heartSent);
    Serializer.SaveMessage(stream, this.profileInfo);
  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_V230_LobbyProfileDetailInfo.Load() - Invalid message identifier");
      }
    }

    this.heartSent = Serializer.LoadBoolean(stream);
    // Loads into the existing instance rather than replacing it, so any reference a caller kept to
    // profileInfo sees the new values.
    Serializer.LoadMessage(stream, this.profileInfo);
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

/// <summary>
/// Same wire layout as REQ_V230_LobbyProfileDetailInfo. Only the identifier differs, so when both
/// sub-message flags are set, nothing on the stream distinguishes the two.
/// </summary>
public sealed class REQ_V230_LobbyMinimonDetailInfo : IMessage
{
  public const int nMsgID = 174513018;
  bool bSubMessageFlag;

  public REQ_V230_LobbyMinimonDetailInfo()
  {
    this.bSubMessageFlag = false;
  }

  public string mid;

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "REQ_V230_LobbyMinimonDetailInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    length += Serializer.GetStringLength(this.mid, "utf-8");

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveString(stream, this.mid, "utf-8");
  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("REQ_V230_LobbyMinimonDetailInfo.Load() - Invalid message identifier");
      }
    }

    // The identifier check runs first, so mid is only overwritten once the stream is known to
    // carry this message.
    this.mid = Serializer.LoadString(stream, "utf-8");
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

/// <summary>
/// Response made of the string mid followed by a list of nested minimon records.
/// </summary>
public sealed class RES_V230_LobbyMinimonDetailInfo : IMessage
{
  public const int nMsgID = 122385546;
  bool bSubMessageFlag;

  public RES_V230_LobbyMinimonDetailInfo()
  {
    this.bSubMessageFlag = false;
  }

  public string mid;
  public System.Collections.Generic.List</* DTO */ LOBBY_PROFILE_MINIMON_INFO> vecMinimonInfo = new System.Collections.Generic.List</* DTO */ LOBBY_PROFILE_MINIMON_INFO>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_V230_LobbyMinimonDetailInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    length += Serializer.GetStringLength(this.mid, "utf-8");
    length += 4;
    // List entries have no key, so each costs only its nested message length. For example, three
    // records add 4 plus the three nested lengths.
    foreach (IMessage _loopVar_ in this.vecMinimonInfo)
    {
      length += Serializer.GetMessageLength(_loopVar_);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveString(stream, this.mid, "utf-8");
    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.vecMinimonInfo.Count));
    // Written in list order, and Load appends in stream order, so element order survives a round
    // trip.
    foreach (IMessage _loopVar_ in this.vecMinimonInfo)
    {
      Serializer.SaveMessage(stream, _loopVar_);
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_V230_LobbyMinimonDetailInfo.Load() - Invalid message identifier");
      }
    }

    this.mid = Serializer.LoadString(stream, "utf-8");
    // Cleared only after mid is read. An identifier mismatch therefore leaves the list untouched,
    // while a failure partway through the elements leaves it partly filled.
    vecMinimonInfo.Clear();
    int lv =  System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv; i++)
    {
      // A new record is created for each element, so the list never holds the same instance twice
      // after a load.
      LOBBY_PROFILE_MINIMON_INFO item = new /* DTO */ LOBBY_PROFILE_MINIMON_INFO();
      Serializer.LoadMessage(stream, item);
      this.vecMinimonInfo.Add(item);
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

/// <summary>
/// Request with no body. With the flag unset it is just the identifier; with the flag set,
/// GetLength returns 0 and Save writes nothing.
/// </summary>
public sealed class REQ_RivalNPCRanking : IMessage
{
  public const int nMsgID = 181811546;
  bool bSubMessageFlag;

  public REQ_RivalNPCRanking()
  {
    this.bSubMessageFlag = false;
  }


  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "REQ_RivalNPCRanking";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

  }

  /// <summary>
  /// Only validates the identifier. With the flag set it reads nothing from the stream.
  /// </summary>
  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("REQ_RivalNPCRanking.Load() - Invalid message identifier");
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

/// <summary>
/// Response carrying an int resultCode followed by a list of ranking components.
/// </summary>
public sealed class RES_RivalNPCRanking : IMessage
{
  public const int nMsgID = 155555594;
  bool bSubMessageFlag;

  public RES_RivalNPCRanking()
  {
    this.bSubMessageFlag = false;
  }

  public int resultCode;
  public System.Collections.Generic.List</* DTO */ XDRNPCRankingComponent> rankingComponents = new System.Collections.Generic.List</* DTO */ XDRNPCRankingComponent>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_RivalNPCRanking";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    // resultCode comes before the list count, matching the write order in Save and the read order
    // in Load.
    length += Serializer.GetIntLength(this.resultCode);
    length += 4;
    foreach (IMessage _loopVar_ in this.rankingComponents)
    {
      length += Serializer.GetMessageLength(_loopVar_);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveInt(stream, this.resultCode);
    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.rankingComponents.Count));
    foreach (IMessage _loopVar_ in this.rankingComponents)
    {
      Serializer.SaveMessage(stream, _loopVar_);
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_RivalNPCRanking.Load() - Invalid message identifier");
      }
    }

    // Assigned before the list is read, so it keeps the new value even if reading the list later
    // throws.
    this.resultCode = Serializer.LoadInt(stream);
    rankingComponents.Clear();
    int lv =  System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv; i++)
    {
      // Each component is a new instance filled by LoadMessage, so components from an earlier load
      // are discarded, not reused.
      XDRNPCRankingComponent item = new /* DTO */ XDRNPCRankingComponent();
      Serializer.LoadMessage(stream, item);
      this.rankingComponents.Add(item);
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

/// <summary>
/// Another bodiless request: only the optional identifier is written, measured and checked.
/// </summary>
public sealed class REQ_IngredientContainsLevelIds : IMessage
{
  public const int nMsgID = 115553258;
  bool bSubMessageFlag;

  public REQ_IngredientContainsLevelIds()
  {
    this.bSubMessageFlag = false;
  }


  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "REQ_IngredientContainsLevelIds";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("REQ_IngredientContainsLevelIds.Load() - Invalid message identifier");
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

/// <summary>
/// Response carrying a plain list of uint ids with no nested records.
/// </summary>
public sealed class RES_IngredientContainsLevelIds : IMessage
{
  public const int nMsgID = 28699386;
  bool bSubMessageFlag;

  public RES_IngredientContainsLevelIds()
  {
    this.bSubMessageFlag = false;
  }

  public System.Collections.Generic.List<uint> ids = new System.Collections.Generic.List<uint>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_IngredientContainsLevelIds";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    // Count prefix plus one GetUIntLength per id. For ids {5, 9}, this is 4 plus two uint lengths,
    // and Save writes the count as 00 00 00 02.
    length += 4;
    foreach (uint _loopVar_ in this.ids)
    {
      length += Serializer.GetUIntLength(_loopVar_);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.ids.Count));
    foreach (uint _loopVar_ in this.ids)
    {
      Serializer.SaveUInt(stream, _loopVar_);
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_IngredientContainsLevelIds.Load() - Invalid message identifier");
      }
    }

    // Unlike the dictionaries above, a List accepts repeated values, so duplicate ids in the
    // stream are kept rather than causing an exception.
    ids.Clear();
    int lv =  System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv; i++)
    {
      uint item = Serializer.LoadUInt(stream);
      this.ids.Add(item);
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

/// <summary>
/// Request carrying one uint, ingrId, after the optional identifier.
/// </summary>
public sealed class REQ_SpecificIngredientContainsLevelIds : IMessage
{
  public const int nMsgID = 258843402;
  bool bSubMessageFlag;

  public REQ_SpecificIngredientContainsLevelIds()
  {
    this.bSubMessageFlag = false;
  }

  public uint ingrId;

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "REQ_SpecificIngredientContainsLevelIds";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    length += Serializer.GetUIntLength(this.ingrId);

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    Serializer.SaveUInt(stream, this.ingrId);
  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("REQ_SpecificIngredientContainsLevelIds.Load() - Invalid message identifier");
      }
    }

    // Read only after the identifier check passes. With the flag set, it is the first value read
    // from the stream.
    this.ingrId = Serializer.LoadUInt(stream);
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

/// <summary>
/// Same layout as RES_IngredientContainsLevelIds with a different identifier. Load on one class
/// rejects a stream written by the other unless both sub-message flags are set.
/// </summary>
public sealed class RES_SpecificIngredientContainsLevelIds : IMessage
{
  public const int nMsgID = 112325338;
  bool bSubMessageFlag;

  public RES_SpecificIngredientContainsLevelIds()
  {
    this.bSubMessageFlag = false;
  }

  public System.Collections.Generic.List<uint> ids = new System.Collections.Generic.List<uint>();

  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "RES_SpecificIngredientContainsLevelIds";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    // The same size rule as the other id list: 4 bytes for the count plus one uint length per
    // element, so an empty list costs just the 4 bytes.
    length += 4;
    foreach (uint _loopVar_ in this.ids)
    {
      length += Serializer.GetUIntLength(_loopVar_);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

    stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.ids.Count));
    foreach (uint _loopVar_ in this.ids)
    {
      Serializer.SaveUInt(stream, _loopVar_);
    }

  }

  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("RES_SpecificIngredientContainsLevelIds.Load() - Invalid message identifier");
      }
    }

    // Cleared before reading, so ids from a previous load do not remain after a successful one.
    ids.Clear();
    int lv =  System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
    for (int i = 0; i < lv; i++)
    {
      uint item = Serializer.LoadUInt(stream);
      this.ids.Add(item);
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

/// <summary>
/// Bodiless request: the identifier is the whole message, so with the flag set it occupies zero
/// bytes.
/// </summary>
public sealed class REQ_MinimonAtlasInfo : IMessage
{
  public const int nMsgID = 224359866;
  bool bSubMessageFlag;

  public REQ_MinimonAtlasInfo()
  {
    this.bSubMessageFlag = false;
  }


  public override int GetID()
  {
    return nMsgID;
  }

  public override string GetName()
  {
    return "REQ_MinimonAtlasInfo";
  }

  public override int GetLength()
  {
    int length = 0;

    if (this.bSubMessageFlag == false)
    {
      length += Serializer.GetIntLength(nMsgID);
    }

    return length;
  }

  public override void Save(BinaryWriter stream)
  {
    if (this.bSubMessageFlag == false)
    {
      stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
    }

  }

  /// <summary>
  /// Reads at most the 4-byte identifier. A stream that ends early makes ReadInt32 throw
  /// EndOfStreamException instead of XDRException.
  /// </summary>
  public override void Load(BinaryReader stream)
  {
    if (this.bSubMessageFlag == false)
    {
      int _nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
      if (_nMsgID != nMsgID)
      {
        throw new XDRException("REQ_MinimonAtlasInfo.Load() - Invalid message identifier");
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
