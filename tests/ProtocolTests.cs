/*
 * Round-trips protocol messages through their binary Save and Load and checks the bytes in
 * between. Save writes a message to memory and checks that GetLength predicted the exact size.
 * Load reads bytes into a new message and checks that every byte was consumed. The tests cover
 * signed and unsigned numbers, a nested message, UTF-8 strings, a list of sub-messages in order,
 * and rejection of another message type's bytes.
 */
using System.IO;
using Xunit;

public class ProtocolTests
{
	/// <summary>
	/// Writing the message and comparing the count against msg.GetLength() catches any field whose
	/// declared length disagrees with what Save actually writes.
	/// </summary>
	static byte[] Save(XDR.IMessage msg)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		msg.Save(w);
		w.Flush();
		byte[] bytes = ms.ToArray();
		Assert.Equal(msg.GetLength(), bytes.Length);
		return bytes;
	}

	/// <summary>
	/// The position check fails if Load stops early, for example after skipping a field, even when
	/// the fields it did read look right.
	/// </summary>
	static T Load<T>(byte[] bytes) where T : XDR.IMessage, new()
	{
		T msg = new T();
		BinaryReader r = new BinaryReader(new MemoryStream(bytes));
		msg.Load(r);
		Assert.Equal(bytes.Length, r.BaseStream.Position);
		return msg;
	}

	[Fact]
	public void NumbersAndNestedMessageRoundTrip()
	{
		RES_StageOpen res = new RES_StageOpen();
		res.nErrCode = -7;
		res.nOpenMoneyType = 2;
		res.nOpenCost = 65000;
		res.nCurrentLevel = 31;
		res.nUnlockStage = 4;
		// 4000000000 is above int.MaxValue, so this field only round-trips if it is carried
		// unsigned; the check further down compares against 4000000000u.
		res.oUserMoneyInfo.nRuby = 4000000000;
		res.oUserMoneyInfo.nHeart = 5;
		res.oUserMoneyInfo.nMailCount = 255;

		byte[] bytes = Save(res);
		// The first four bytes are pinned exactly, so a change to the message's leading encoding
		// fails here even if Load would still accept it.
		Assert.Equal(new byte[] { 0x0A, 0xC2, 0x71, 0xDA }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
		RES_StageOpen back = Load<RES_StageOpen>(bytes);

		Assert.Equal(-7, back.nErrCode);
		Assert.Equal(2, back.nOpenMoneyType);
		Assert.Equal(65000, back.nOpenCost);
		Assert.Equal(31, back.nCurrentLevel);
		Assert.Equal(4, back.nUnlockStage);
		Assert.Equal(4000000000u, back.oUserMoneyInfo.nRuby);
		Assert.Equal(5, back.oUserMoneyInfo.nHeart);
		Assert.Equal(255, back.oUserMoneyInfo.nMailCount);
	}

	[Fact]
	public void StringsRoundTripAsUtf8()
	{
		LOBBY_NOTICEINFO notice = new LOBBY_NOTICEINFO();
		// 1L << 40 needs more than 32 bits, so a truncated 64-bit field would come back wrong.
		notice.llNoticeSeq = 1L << 40;
		notice.isAlways = true;
		notice.strTitle = "お知らせ é";
		// An empty string must come back as "", not null.
		notice.strContent = "";
		notice.strUrl = "http://127.0.0.1/notice";

		LOBBY_NOTICEINFO back = Load<LOBBY_NOTICEINFO>(Save(notice));

		Assert.Equal(1L << 40, back.llNoticeSeq);
		Assert.True(back.isAlways);
		Assert.Equal("お知らせ é", back.strTitle);
		Assert.Equal("", back.strContent);
		Assert.Equal("http://127.0.0.1/notice", back.strUrl);
	}

	[Fact]
	public void ListOfSubMessagesRoundTripsInOrder()
	{
		RES_NoticeList list = new RES_NoticeList();
		for (int i = 0; i < 3; i++)
		{
			LOBBY_NOTICEINFO notice = new LOBBY_NOTICEINFO();
			notice.nOrders = i;
			notice.strTitle = "n" + i;
			list.noticeList.AddLast(notice);
		}

		RES_NoticeList back = Load<RES_NoticeList>(Save(list));

		Assert.Equal(3, back.noticeList.Count);
		int n = 0;
		foreach (LOBBY_NOTICEINFO notice in back.noticeList)
		{
			Assert.Equal(n, notice.nOrders);
			Assert.Equal("n" + n, notice.strTitle);
			n++;
		}
	}

	[Fact]
	public void LoadingAnotherMessagesBytesThrows()
	{
		byte[] bytes = Save(new RES_NoticeList());
		// An empty list's bytes loaded as a different message must throw XDRException rather than
		// produce a half-filled message.
		Assert.Throws<XDR.XDRException>(() => Load<RES_StageOpen>(bytes));
	}
}
