    /*
     * Builds log records for social actions, currency changes, play results, item gains, connects,
     * the player profile and minimon events, and sends them through the Growthy library. Each
     * public static helper fills one log object with fixed codes, amounts from the caller, and
     * values read from LPCommon and LPGameData. It then hands the object to the matching Write
     * method near the end of the class. Each Write method copies the fields into a new dictionary,
     * adds the player's mid and a local timestamp, serializes the dictionary with MiniJSON, writes
     * it to Logger, and tracks and flushes it. Money and connect writes then send the profile
     * again. The GetCode methods turn item, ingredient and reward ids into code strings, or into
     * NO_ strings that hold the id when no case matches.
     */
    using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// All members are static, so callers reach them through the class name without any instance or
/// scene setup.
/// </summary>
public class GrowthyController : MonoBehaviour {
    
    public static bool growthyInit = false;

    /// <summary>
    /// The level text used for L_ULV by most builders, and the fallback whenever a play level or
    /// LPCommon.instance.playingLevel is -1. It is read at each call, so a record carries the new
    /// level only if this field is updated before the log call. It starts at 0, so records built
    /// before it is set carry "0".
    /// </summary>
    public static int userLevel = 0;

    /// <summary>
    /// Each social builder sets a fixed L_TAG, the current userLevel and the friend's mid, leaves
    /// L_FRN_GID empty and writes at once. The builders below differ only in the tag string, so
    /// downstream the tag is the only way to tell these actions apart.
    /// </summary>
    public static void SocialReceiveItem(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "7";
		log.L_ULV = userLevel.ToString();
		// friendMid is copied without any check, so a null or empty value goes into L_FRN_MID
		// unchanged.
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

    /// <summary>
    /// Same record layout as SocialReceiveItem, with tag "9".
    /// </summary>
    public static void SocialAcceptRequestHeart(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "9";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

    /// <summary>
    /// Same layout, with tag "5".
    /// </summary>
    public static void SocialReceiveHeart(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "5";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

    /// <summary>
    /// Same layout, with tag "8".
    /// </summary>
    public static void SocialRequestHeart(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "8";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

    /// <summary>
    /// Same layout, with tag "6".
    /// </summary>
    public static void SocialSendItem(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "6";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

    /// <summary>
    /// Same layout, with tag "4".
    /// </summary>
    public static void SocialSendHeart(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "4";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

    /// <summary>
    /// Unlike the other social builders, this one takes the level from curLevel as passed, not from
    /// userLevel, so the caller decides which level is recorded. ShereRankingUp below works the
    /// same way with tag "2".
    /// </summary>
    public static void ShereBeatLevel(string curLevel, string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "3";
		log.L_ULV = curLevel;
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

	public static void ShereRankingUp(string curLevel, string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "2";
		log.L_ULV = curLevel;
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

	/// <summary>
	/// Writes only the SOCIAL record. Currency records for the same action come from separate money
	/// builders such as MoneyLogInviteFriend, and callers must invoke those themselves.
	/// </summary>
	public static void InviteFriendWriteLog(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "1";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
		log.L_FRN_GID = string.Empty;

		WriteSocialLog(log);
	}

	/// <summary>
	/// Tag "11" is the only two-digit social tag; the layout is otherwise the same.
	/// </summary>
	public static void WakeupFriend(string friendMid) {
		SocialLog log = new SocialLog();
		log.L_TAG = "11";
		log.L_ULV = userLevel.ToString();
		log.L_FRN_MID = friendMid;
        log.L_FRN_GID = string.Empty;

        WriteSocialLog(log);
	}

	/// <summary>
	/// A money record with the fixed change "5" and LPCommon.instance.heartCount as the total, read
	/// at the moment this runs. L_MRSN_DTL comes from GetCodeCommonRewardType(2), which looks up
	/// reward id 2 in _dicRewardInfo and yields "NO_CODE = 2" if that key is absent.
	/// </summary>
	public static void HeartFullExhausted() {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "4";
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "G101";
		log.L_MRSN_DTL = GetCodeCommonRewardType(2);
		log.L_EVT = string.Empty;
		// ((int)5).ToString() is just "5"; the cast does not change the text.
		log.L_PMONEY_C = ((int)5).ToString();
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = LPCommon.instance.heartCount.ToString();
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Same shape as HeartFullExhausted, with reason "G100" and a change of 1. GameOvenGetRuby
    /// below uses reward id 1, tag "1" and LPCommon.instance.ruby.
    /// </summary>
    public static void GameOvenGetHeart() {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "4";
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "G100";
		log.L_MRSN_DTL = GetCodeCommonRewardType(2);
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = ((int)1).ToString();
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A =  LPCommon.instance.heartCount.ToString();
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    public static void GameOvenGetRuby() {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "1";
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "G100";
		log.L_MRSN_DTL = GetCodeCommonRewardType(1);
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = ((int)1).ToString();
		log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = LPCommon.instance.ruby.ToString();
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Reason "G012" with a fixed change of 1 and heartCount read at call time; the detail comes
    /// from reward id 2, as in the two heart records above.
    /// </summary>
    public static void InviteFriendGetHeart() {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "4";
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "G012";
		log.L_MRSN_DTL = GetCodeCommonRewardType(2);
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = ((int)1).ToString();
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = LPCommon.instance.heartCount.ToString();
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// The three coupon builders share reason "G018" and put the coupon number in L_MRSN_DTL. They
    /// differ only in tag, the amount text and which LPCommon total they read: ruby, heartCount or
    /// friendCoin. The amount is passed through as text, so its format is whatever the caller
    /// produced.
    /// </summary>
    public static void CouponGetRuby(string couponNo, string getRuby)
    {
        MoneyLog log = new MoneyLog();
        log.L_TAG = "1";
        log.L_ULV = userLevel.ToString();
        log.L_MRSN = "G018";
        log.L_MRSN_DTL = couponNo;
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = getRuby;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = LPCommon.instance.ruby.ToString();
        log.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(log);
    }

    public static void CouponGetHeart(string couponNo, string getHeart)
    {
        MoneyLog log = new MoneyLog();
        log.L_TAG = "4";
        log.L_ULV = userLevel.ToString();
        log.L_MRSN = "G018";
        log.L_MRSN_DTL = couponNo;
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = getHeart;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = LPCommon.instance.heartCount.ToString();
        log.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(log);
    }

    public static void CouponGetFriendCoin(string couponNo, string getCoin)
    {
        MoneyLog log = new MoneyLog();
        log.L_TAG = "3";
        log.L_ULV = userLevel.ToString();
        log.L_MRSN = "G018";
        log.L_MRSN_DTL = couponNo;
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = getCoin;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = LPCommon.instance.friendCoin.ToString();
        log.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(log);
    }

    /// <summary>
    /// Both amounts come from the caller as strings, and the reward id becomes L_MRSN_DTL through
    /// GetCodeCommonRewardType. The tag stays "3" whatever commonRewardType is.
    /// </summary>
    public static void GameOvenOpen(int commonRewardType, string gapMoney, string curMoney) {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "3";
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "U009";
		log.L_MRSN_DTL = GetCodeCommonRewardType(commonRewardType);
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = gapMoney;
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = curMoney;
		log.L_FMONEY_A =  ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// The caller supplies the tag and the level, so this one builder serves any currency. curStage
    /// is appended with no separator: "4" gives "Chapter4", and a null curStage gives "Chapter",
    /// because C# concatenation treats null as empty.
    /// </summary>
    public static void StageOpenWriteLog(string tag , string curLevel, string curStage, string gapMoney, string curMoney) {
		MoneyLog log = new MoneyLog();
		log.L_TAG = tag;
		log.L_ULV = curLevel;
		log.L_MRSN = "U100";
		log.L_MRSN_DTL = "Chapter" + curStage;
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = gapMoney;
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = curMoney;
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Logs a fixed gain of 1 under "G007" at the level of the finished play. L_PMONEY_A is
    /// whatever curHeart the caller passes, so whether the total includes the new heart depends on
    /// when the caller read it.
    /// </summary>
    public static void PlayGameCompleteHeartPlus(string playLevel, string curHeart) {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "4";
		log.L_ULV = playLevel;
		log.L_MRSN = "G007";
		log.L_MRSN_DTL = string.Empty;
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = ((int)1).ToString();
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = curHeart;
        log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Takes ints and converts them here, unlike most builders, which take preformatted strings;
    /// rewardAmount 30 and curFriendCoin 450 become "30" and "450".
    /// </summary>
    public static void PlayGameCompleteFriendCoinPlus(string playLevel, int rewardAmount, int curFriendCoin) {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "3";
		log.L_ULV = playLevel;
		log.L_MRSN = "G007";
		log.L_MRSN_DTL = string.Empty;
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = rewardAmount.ToString();
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = curFriendCoin.ToString();
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Logs the fixed change "-1", the only negative literal among these builders. Gains and spends
    /// share L_PMONEY_C and differ only by sign.
    /// </summary>
    public static void PlayGameStartWriteLog(string playLevel, string curHeart) {
		MoneyLog log = new MoneyLog();
		log.L_TAG = "4";
		log.L_ULV = playLevel;
		log.L_MRSN = "U004";
		log.L_MRSN_DTL = string.Empty;
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = "-1";
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = curHeart;
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Prefers LPCommon.instance.playingLevel and falls back to userLevel only when it is -1:
    /// playingLevel 12 logs "12", while -1 with userLevel 30 logs "30". The item id goes through
    /// GetCodeItemType, so an id with no matching case is logged as "NO_ITEM_CODE = " plus the id.
    /// </summary>
    public static void BuyItems(string moneyC, string moneyA, int itemType) {
        MoneyLog log = new MoneyLog();
        log.L_TAG = "1";
        if (LPCommon.instance.playingLevel != -1)
            log.L_ULV = LPCommon.instance.playingLevel.ToString();
        else {
            log.L_ULV = userLevel.ToString();
        }
        log.L_MRSN = "U006";
        log.L_MRSN_DTL = GetCodeItemType(itemType);
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = moneyC;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = moneyA;
        log.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(log);
    }

    /// <summary>
    /// L_TAG comes from moneyType, so the caller picks the currency tag (moneyType 1 gives "1"),
    /// and the name goes into L_MRSN_DTL unchanged. BuySixMinimons and EvolveMinimons below repeat
    /// this with reasons "U101" and "U102", using the same playingLevel fallback.
    /// </summary>
    public static void BuyMinimons(int moneyType, string moneyC, string moneyA, string name) {
        MoneyLog log = new MoneyLog();
        log.L_TAG = moneyType.ToString();
        if(LPCommon.instance.playingLevel != -1)
            log.L_ULV = LPCommon.instance.playingLevel.ToString();
        else
        {
            log.L_ULV = userLevel.ToString();
        }
        log.L_MRSN = "U007";
        log.L_MRSN_DTL = name;
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = moneyC;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = moneyA;
        log.L_FMONEY_A = ((int)0).ToString();
        WriteMoneyLog(log);
    }

    public static void BuySixMinimons(int moneyType, string moneyC, string moneyA, string name) {
        MoneyLog log = new MoneyLog();
        log.L_TAG = moneyType.ToString();
        if (LPCommon.instance.playingLevel != -1)
            log.L_ULV = LPCommon.instance.playingLevel.ToString();
        else {
            log.L_ULV = userLevel.ToString();
        }
        log.L_MRSN = "U101";
        log.L_MRSN_DTL = name;
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = moneyC;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = moneyA;
        log.L_FMONEY_A = ((int)0).ToString();
        WriteMoneyLog(log);
    }

    public static void EvolveMinimons(int moneyType, string moneyC, string moneyA, string name) {
        MoneyLog log = new MoneyLog();
        log.L_TAG = moneyType.ToString();
        if (LPCommon.instance.playingLevel != -1)
            log.L_ULV = LPCommon.instance.playingLevel.ToString();
        else {
            log.L_ULV = userLevel.ToString();
        }
        log.L_MRSN = "U102";
        log.L_MRSN_DTL = name;
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = moneyC;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = moneyA;
        log.L_FMONEY_A = ((int)0).ToString();
        WriteMoneyLog(log);
    }

    /// <summary>
    /// Writes two money records from one MoneyLog object. Reusing it works because WriteMoneyLog
    /// copies every field into a new dictionary and serializes it before returning, so changing the
    /// fields afterwards leaves the first record as sent.
    /// </summary>
    public static void BuyHeartWriteLog(string moneyC, string moneyA) {
		// 루비
		MoneyLog log = new MoneyLog();
		log.L_TAG = "1";
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "U003";
		log.L_MRSN_DTL = "HEART";
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = moneyC;
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = moneyA;
		log.L_FMONEY_A = ((int)0).ToString();

		// This write, like the second one, also calls UserInfoEvent(true), so one call here yields
		// two MONEY records and two profile sends.
		WriteMoneyLog(log);

		// 시간하트
		log.L_TAG = "4";
		// Together with the tag set just above, every field is reassigned before the second write,
		// so nothing carries over from the first record. Both amounts are fixed at "5" whatever
		// moneyC and moneyA were.
		log.L_ULV = userLevel.ToString();
		log.L_MRSN = "G002";
		log.L_MRSN_DTL = "HEART";
		log.L_EVT = string.Empty;
		log.L_PMONEY_C = "5";
		log.L_FMONEY_C = ((int)0).ToString();
		log.L_PMONEY_A = "5";
		log.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(log);
	}

    /// <summary>
    /// Same two-record sequence as BuyHeartWriteLog, but the second record uses reason "G102", logs
    /// plusHeart as the change and keeps the total at "5"; plusHeart 3 gives change "3" and total
    /// "5".
    /// </summary>
    public static void BuyTimeHeartWriteLog(string moneyC, string moneyA, int plusHeart)
    {
        // 루비
        MoneyLog log = new MoneyLog();
        log.L_TAG = "1";
        log.L_ULV = userLevel.ToString();
        log.L_MRSN = "U003";
        log.L_MRSN_DTL = "HEART";
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = moneyC;
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = moneyA;
        log.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(log);

        // 시간하트
        log.L_TAG = "4";
        log.L_ULV = userLevel.ToString();
        log.L_MRSN = "G102";
        log.L_MRSN_DTL = "HEART";
        log.L_EVT = string.Empty;
        log.L_PMONEY_C = plusHeart.ToString();
        log.L_FMONEY_C = ((int)0).ToString();
        log.L_PMONEY_A = ((int)5).ToString();
        log.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(log);
    }

    /// <summary>
    /// One of three coin builders under reason "G012" that differ by L_MRSN_DTL: "3" here, "2" in
    /// MoneyLogShereRankingUp and "1" in MoneyLogInviteFriend. Only the first two use playingLevel
    /// with the userLevel fallback; the invite one always uses userLevel.
    /// </summary>
    public static void MoneyLogShereBeatLevel(string rewardCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
        if (LPCommon.instance.playingLevel != -1)
            money.L_ULV = LPCommon.instance.playingLevel.ToString();
        else {
            money.L_ULV = userLevel.ToString();
        }
        money.L_MRSN = "G012";
		money.L_MRSN_DTL = "3";
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = rewardCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogShereRankingUp(string rewardCoin, string curCoin) {
        MoneyLog money = new MoneyLog();
        money.L_TAG = "3";
        if (LPCommon.instance.playingLevel != -1)
            money.L_ULV = LPCommon.instance.playingLevel.ToString();
        else {
            money.L_ULV = userLevel.ToString();
        }
        money.L_MRSN = "G012";
        money.L_MRSN_DTL = "2";
        money.L_EVT = string.Empty;
        money.L_PMONEY_C = rewardCoin;
        money.L_FMONEY_C = ((int)0).ToString();
        money.L_PMONEY_A = curCoin;
        money.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(money);
    }

    public static void MoneyLogInviteFriend(string rewardCoin, string curCoin) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G012";
		money.L_MRSN_DTL = "1";
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = rewardCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    /// <summary>
    /// The parameter named L_MRSN_DTL is copied into the record field of the same name, so the
    /// caller picks the detail under reason "G012"; a null value is copied as is.
    /// </summary>
    public static void MoneyLogSendMail (string rewardCoin, string curCoin, string L_MRSN_DTL) 
    {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G012";
		money.L_MRSN_DTL = L_MRSN_DTL;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = rewardCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    /// <summary>
    /// Fixed change of 1 with detail "5". curHeart comes from the caller, not from LPCommon, unlike
    /// InviteFriendGetHeart, which reads heartCount itself.
    /// </summary>
    public static void MoneyLogReceiveHeart(string curHeart) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "4";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G012";
		money.L_MRSN_DTL = "5";
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = ((int)1).ToString();
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    /// <summary>
    /// Same layout as MoneyLogReceiveHeart, but under "G017" with an empty detail.
    /// </summary>
    public static void MoneyLogAdminRewardHeart(string curHeart)
    {
        MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
        money.L_MRSN = "G017";
        money.L_MRSN_DTL = string.Empty;
        money.L_EVT = string.Empty;
        money.L_PMONEY_C = ((int)1).ToString();
        money.L_FMONEY_C = ((int)0).ToString();
        money.L_PMONEY_A = curHeart;
        money.L_FMONEY_A = ((int)0).ToString();

        WriteMoneyLog(money);
    }

    /// <summary>
    /// Reason "G011" with both amounts from the caller and an empty detail.
    /// </summary>
    public static void MoneyLogReviewRewardRuby(string moneyC, string moneyA) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G011";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    /// <summary>
    /// event_name goes into L_MRSN_DTL, not L_EVT, which stays empty in every money builder. The
    /// coin and heart variants below do the same with tags "3" and "4".
    /// </summary>
    public static void MoneyLogEventRewardRuby (string moneyC, string moneyA, string event_name) 
    {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G016";
		money.L_MRSN_DTL = event_name;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogEventRewardCoin(string addCoin, string curCoin, string event_name)
    {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G016";
		money.L_MRSN_DTL = event_name;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
        money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogEventRewardHeart(string addHeart, string curHeart, string event_name)
    {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G016";
		money.L_MRSN_DTL = event_name;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();   // 시간 하트는 골드 보유량에 포함 X

		WriteMoneyLog(money);
	}

    /// <summary>
    /// Same as MoneyLogEventRewardHeart except for reason "G102", which BuyTimeHeartWriteLog also
    /// uses for its second record.
    /// </summary>
    public static void MoneyLogEventRewardTimeBaseHeart(string addHeart, string curHeart, string event_name)
    {
        MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
        money.L_MRSN = "G102";
        money.L_MRSN_DTL = event_name;
        money.L_EVT = string.Empty;
        money.L_PMONEY_C = addHeart;
        money.L_FMONEY_C = ((int)0).ToString();
        money.L_PMONEY_A = curHeart;
        money.L_FMONEY_A = ((int)0).ToString();   // 시간 하트는 골드 보유량에 포함 X

        WriteMoneyLog(money);
    }

    /// <summary>
    /// The three attendance builders share reason "G010" and leave the detail empty. The tag picks
    /// ruby ("1"), coin ("3") or heart ("4"), the same tag-per-currency scheme used by each reward
    /// group that follows.
    /// </summary>
    public static void MoneyLogAttendRewardRuby(string moneyC, string moneyA) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G010";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogAttendRewardCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G010";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
        money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogAttendRewardHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G010";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
        money.L_PMONEY_A = curHeart;
        money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    /// <summary>
    /// Shares reason "G007" with PlayGameCompleteHeartPlus and PlayGameCompleteFriendCoinPlus.
    /// These three take the level from userLevel, not from a play-level argument.
    /// </summary>
    public static void MoneyLogLevelClearRewardRuby(string moneyC, string moneyA) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G007";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogLevelClearRewardCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G007";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogLevelClearRewardHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "4";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G007";
        money.L_MRSN_DTL = string.Empty;
        money.L_EVT = string.Empty;
        money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    /// <summary>
    /// productID is logged in L_MRSN_DTL as passed, under reason "G001"; both amounts come
    /// preformatted from the caller.
    /// </summary>
    public static void PurchaseRubyItem (string moneyC, string moneyA, string productID) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G001";
		money.L_MRSN_DTL = productID;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    
    #region 2016-12-07 소모성 아이템 데일리하트
    /// <summary>
    /// Logs item "ITEM_36" under "U006", the reason BuyItems also uses, but with a fixed code
    /// instead of a GetCodeItemType lookup.
    /// </summary>
    public static void MoneyLogDailyHeart(string moneyC, string moneyA) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "U006";
		money.L_MRSN_DTL = "ITEM_36";
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
    }

    // 시간하트 리필

    public static void MoneyLogRefillDailyHeart() {
		// Uses fixed values only: change and total are both "5". It takes no arguments, so it does
		// not read the live heart count from LPCommon.
		MoneyLog money = new MoneyLog();
		money.L_TAG = "4";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G103";
		money.L_MRSN_DTL = "ITEM_36";
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = ((int)5).ToString();
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = ((int)5).ToString();
		money.L_FMONEY_A = ((int)0).ToString();   // 시간 하트는 골드 보유량에 포함 X

		WriteMoneyLog(money);
	}
    #endregion

    #region  2016-12-07 소모성 아이템 제임스의 선물 상자
    /// <summary>
    /// Tag "7" is set as a literal by no other money builder here, and the code "ITEM_37" is fixed.
    /// ItemLogJamesGiftBox writes the matching item record separately.
    /// </summary>
    public static void MoneyLogJamesGiftBox(string moneyC, string moneyA) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "7";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "U006";
		money.L_MRSN_DTL = "ITEM_37";
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
    }
    #endregion
    #region 2017-08-14 주간미션 보상
    /// <summary>
    /// Weekly mission rewards share reason "G104"; each builder takes the gained amount and the
    /// total as caller-formatted strings.
    /// </summary>
    public static void MoneyLogWeeklyMissionRewardRuby(string moneyC, string moneyA) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G104";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogWeeklyMissionRewardCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G104";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogWeeklyMissionRewardHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G104";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 미니몬도감 보상
    /// <summary>
    /// Reason "G105" for the ruby, coin and heart builders in this group, with the usual tags "1",
    /// "3" and "4".
    /// </summary>
    public static void MoneyLogMinimonProductRuby(string moneyC, string moneyA) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G105";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = moneyC;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = moneyA;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogMinimonProductCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G105";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogMinimonProductHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G105";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 장기 미접속 보상
    /// <summary>
    /// These three use reason "G106". WakeUpEventGetFree below chooses among them by coinType and
    /// reads the matching LPCommon total itself.
    /// </summary>
    public static void MoneyLogCombackRuby(string addRuby, string curRuby) {
		MoneyLog money  = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G106";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addRuby;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curRuby;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogCombackCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G106";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogCombackHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G106";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 어드벤쳐(신규유저) 보상
    /// <summary>
    /// Reason "G107"; NewPlayerEventGetFree below dispatches to these three.
    /// </summary>
    public static void MoneyLogNewbieRuby(string addRuby, string curRuby) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G107";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addRuby;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curRuby;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogNewbieCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G107";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogNewbieHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G107";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 진화 달성 보상
    /// <summary>
    /// Reason "G108"; MinimonCodeRewardItemEvent below dispatches to these three.
    /// </summary>
    public static void MoneyLogEvolutionCompleteRuby(string addRuby, string curRuby) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G108";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addRuby;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curRuby;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogEvolutionCompleteCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G108";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogEvolutionCompleteHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G108";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 지배 달성 보상
    /// <summary>
    /// Reason "G109"; GetToNPCRankRewardEvent below dispatches to these three.
    /// </summary>
    public static void MoneyLogOvertakeNPCRuby(string addRuby, string curRuby) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G109";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addRuby;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curRuby;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogOvertakeNPCCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G109";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogOvertakeNPCHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G109";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 이벤트 스테이지 클리어 보상
    /// <summary>
    /// Reason "G110"; EventLevelClearRewardEvent below dispatches to these three.
    /// </summary>
    public static void MoneyLogEventLevelClearRuby(string addRuby, string curRuby) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();

		money.L_MRSN = "G110";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addRuby;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curRuby;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogEventLevelClearCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G110";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogEventLevelClearHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "4";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G110";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region 2017-08-14 룰렛보상
    /// <summary>
    /// Reason "G111", with the same three-currency layout as the groups above.
    /// </summary>
    public static void MoneyLogRouletteRewardRuby(string addRuby, string curRuby) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "1";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G111";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addRuby;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curRuby;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogRouletteRewardCoin(string addCoin, string curCoin) {
		MoneyLog money = new MoneyLog();
		money.L_TAG = "3";
		money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G111";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addCoin;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curCoin;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}

    public static void MoneyLogRouletteRewardHeart(string addHeart, string curHeart) {
		MoneyLog money = new MoneyLog();
        money.L_TAG = "4";
        money.L_ULV = userLevel.ToString();
		money.L_MRSN = "G111";
		money.L_MRSN_DTL = string.Empty;
		money.L_EVT = string.Empty;
		money.L_PMONEY_C = addHeart;
		money.L_FMONEY_C = ((int)0).ToString();
		money.L_PMONEY_A = curHeart;
		money.L_FMONEY_A = ((int)0).ToString();

		WriteMoneyLog(money);
	}
    #endregion
    #region Mail rewards: coinType is Ruby, FriendCoin or Heart, as ProcessReceivePresent passes it
    /// <summary>
    /// coinType is compared exactly and case-sensitively. "Ruby" and "FriendCoin" pick those
    /// builders, and any other value, including null or "ruby", is logged as hearts. The total is
    /// read from LPCommon when this runs, so it reflects the balance at that moment, before or
    /// after the reward is applied depending on the caller.
    /// </summary>
    public static void WakeUpEventGetFree(string coinType, string amount) {
		if (coinType == "Ruby") MoneyLogCombackRuby(amount, LPCommon.instance.ruby.ToString());
		else if (coinType == "FriendCoin") MoneyLogCombackCoin(amount, LPCommon.instance.friendCoin.ToString());
		else MoneyLogCombackHeart(amount, LPCommon.instance.heartCount.ToString());
	}

    /// <summary>
    /// Same dispatch and heart fallback as WakeUpEventGetFree, routed to the "G107" builders.
    /// </summary>
    public static void NewPlayerEventGetFree(string coinType, string amount) {
		if (coinType == "Ruby") MoneyLogNewbieRuby(amount, LPCommon.instance.ruby.ToString());
		else if (coinType == "FriendCoin") MoneyLogNewbieCoin(amount, LPCommon.instance.friendCoin.ToString());
		else MoneyLogNewbieHeart(amount, LPCommon.instance.heartCount.ToString());
	}

    /// <summary>
    /// The evolution reward mail; its code names the mail and is not part of the money log.
    /// </summary>
    public static void MinimonCodeRewardItemEvent(string code, string coinType, string amount) {
		// Dispatch matches WakeUpEventGetFree, routed to the "G108" builders.
		if (coinType == "Ruby") MoneyLogEvolutionCompleteRuby(amount, LPCommon.instance.ruby.ToString());
		else if (coinType == "FriendCoin") MoneyLogEvolutionCompleteCoin(amount, LPCommon.instance.friendCoin.ToString());
		else MoneyLogEvolutionCompleteHeart(amount, LPCommon.instance.heartCount.ToString());
	}

    /// <summary>
    /// Same dispatch, routed to the "G109" builders.
    /// </summary>
    public static void GetToNPCRankRewardEvent(string coinType, string amount) {
		if (coinType == "Ruby") MoneyLogOvertakeNPCRuby(amount, LPCommon.instance.ruby.ToString());
		else if (coinType == "FriendCoin") MoneyLogOvertakeNPCCoin(amount, LPCommon.instance.friendCoin.ToString());
		else MoneyLogOvertakeNPCHeart(amount, LPCommon.instance.heartCount.ToString());
	}

    /// <summary>
    /// Same dispatch, routed to the "G110" builders.
    /// </summary>
    public static void EventLevelClearRewardEvent(string coinType, string amount) {
		if (coinType == "Ruby") MoneyLogEventLevelClearRuby(amount, LPCommon.instance.ruby.ToString());
		else if (coinType == "FriendCoin") MoneyLogEventLevelClearCoin(amount, LPCommon.instance.friendCoin.ToString());
		else MoneyLogEventLevelClearHeart(amount, LPCommon.instance.heartCount.ToString());
	}
    #endregion
    #region Play Log, Collection Log

    /// <summary>
    /// Logs the end of a play. Pass playLevel -1 when no level is known, and userLevel is used for
    /// both level fields. The give-ups in PausePopup pass no medal.
    /// </summary>
    public static void PlayGameEvent(bool giveUp, bool clear, int score, int turn, int playLevel, int medal = 0) {
		PlayLog log = new PlayLog();
		// giveUp sets only the tag and clear sets only L_PWIN, so the two flags act independently:
		// a give-up with clear false logs tag "2" and L_PWIN "13".
		log.L_TAG = giveUp ? "2" : "1";
		// Both level fields always get the same text: playLevel 57 writes "57" twice, while -1
		// with userLevel 30 writes "30" twice.
		if (playLevel != -1)
        {
			log.L_ULV = playLevel.ToString();
            log.L_ULV_S = playLevel.ToString();
        }
		else
        {
			log.L_ULV = userLevel.ToString();
            log.L_ULV_S = userLevel.ToString();
        }
		log.L_SCR = score;
		log.L_PTM = turn;
		// L_STG always takes playLevel itself, so a play passed as -1 is logged with L_STG "-1"
		// while the level fields carry userLevel.
		log.L_STG = playLevel.ToString();
		// The equipped minimon's name goes into L_STR1; with none equipped, the field is an empty
		// string rather than null.
		LPGameData.MinimonInfo mInfo = LPGameData.instance.GetEquippedMinimon();
		log.L_STR1 = (mInfo != null) ? mInfo.name : string.Empty;
		// A clear adds medal to 9, so medal 0 gives "9" and medal 3 gives "12"; a non-clear gives
		// "13" whatever medal is.
		log.L_PWIN = clear ? (9 + medal).ToString() : "13";
		WritePlayLog(log);
	}

	/// <summary>
	/// The cast to uint means a negative id wraps to a large value and is looked up as that value.
	/// A null RewardInfo gives an empty tag, and the type "Ingredients" gives the singular
	/// "Ingredient".
	/// </summary>
	public static string GetItemTag(int rewardType) {
		LPGameData.RewardInfo rInfo = LPGameData.instance.GetRewardInfo((uint)rewardType);
		if (rInfo == null) {
			return string.Empty;
		}
		if (rInfo.strType == "Ingredients") {
			return "Ingredient";
		}
		// GigaItem, Sticker, Item, Minimon, GatchaTicket, Buff 중 내려오는 값이 무엇이든 None이 아닌 이상
		// Item Tag로 수집 로그를 찍는다
		return "Item";
	}

    /**
     * 오븐에서 아아템 받았을 경우 (오븐 매직랜턴 등)
     */
    public static void ItemEventOvenOpen(int playLevel, int rewardType, int itemCount, string eventName = "") 
	{
		// The tag and the item code come separately from the same reward id. If GetRewardInfo
		// returns null and the id is not a key of _dicRewardInfo, the record carries an empty tag
		// with "NO_CODE = " plus the id; id 999 would give "" and "NO_CODE = 999".
		ItemLog item = new ItemLog();
		item.L_TAG = GetItemTag(rewardType);
		if (playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = GetCodeCommonRewardType(rewardType);
		item.L_ITEM_C = itemCount;
		// eventName defaults to an empty string. Unlike money records, whose L_EVT is always
		// empty, item records carry the caller's event name here.
		item.L_EVT = eventName;
		WriteItemLog(item);
	}
	
    /// <summary>
    /// The tag is fixed at "Item" and the code comes from GetCodeItemType, which reads ItemInfo.
    /// CommonRewardItemEvent reads the reward table instead, so the two give different codes for
    /// the same number.
    /// </summary>
    public static void ItemEvent(int playLevel, int itemType, int itemCount, string eventName = "") {
		ItemLog item = new ItemLog();
		item.L_TAG = "Item";
		if(playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = GetCodeItemType(itemType);
		item.L_ITEM_C = itemCount;
		item.L_EVT = eventName;
		WriteItemLog(item);
	}

	/// <summary>
	/// The id goes straight to GetCodeIngredients, so an id with no case is logged as "NO_ING_CODE
	/// = " plus the id, not in the "NO_CODE" form the reward path rewrites it to.
	/// </summary>
	public static void IngredientEvent(int playLevel, int IngType, int itemCount, string eventName = "")
	{
		ItemLog item = new ItemLog();
		item.L_TAG = "Ingredient";
		if(playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = GetCodeIngredients(IngType);
		item.L_ITEM_C = itemCount;
		item.L_EVT = eventName;
		WriteItemLog(item);
	}

    /**
     * 
     * @param	itemType CRT_RUBY, CRT_HEART 등
     * @param	itemCount
     */
    public static void CommonRewardItemEvent(int playLevel, int itemType, int itemCount, string eventName = "") {
		// Builds the same record as ItemEventOvenOpen. The tag separates ingredients from
		// everything else, while the code comes from the reward-type mapping.
		ItemLog item = new ItemLog();
		item.L_TAG = GetItemTag(itemType);		// 아이템, 스티커 Tag 구분
		if (playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = GetCodeCommonRewardType(itemType);
		item.L_ITEM_C = itemCount;
		item.L_EVT = eventName;
		WriteItemLog(item);
	}

    /// <summary>
    /// The count is fixed at 1 and the level follows playingLevel with the userLevel fallback;
    /// isAllComplete picks one of two codes through GetCodeWeeklyMission.
    /// </summary>
    public static void WeeklyMissionRewardItemEvent(bool isAllComplete) {
		ItemLog item = new ItemLog();
		item.L_TAG = "Item";
		if(LPCommon.instance.playingLevel != -1)
			item.L_ULV = LPCommon.instance.playingLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = GetCodeWeeklyMission(isAllComplete);
		item.L_ITEM_C = 1;
		item.L_EVT = string.Empty;
		WriteItemLog(item);
	}

    #region 2016-12-07 장비아이템 미니몬, 무료제공
    /// <summary>
    /// Uses GetCodeFreeEquipItemType, whose codes differ from GetCodeItemType's for the same
    /// ItemType: IT_ADDMOVE maps to "ITEM_33" here and to "ITEM_1" there.
    /// </summary>
    public static void ItemLogFreeEquipItem (int playLevel, int itemType, int itemCount, string eventName = "") {
		ItemLog item = new ItemLog();
		item.L_TAG = "Item";
		if(playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = GetCodeFreeEquipItemType(itemType);
		item.L_ITEM_C = itemCount;
		item.L_EVT = eventName;
		WriteItemLog(item);
	}
    #endregion
    #region 2016-12-07 소모성 아이템 데일리하트
    /// <summary>
    /// Item record for "ITEM_36", the code MoneyLogDailyHeart and MoneyLogRefillDailyHeart also
    /// use; the count is fixed at 1.
    /// </summary>
    public static void ItemLogDailyHeart(int playLevel) {
		ItemLog item = new ItemLog();
		item.L_TAG = "Item";
		if(playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = "ITEM_36";
		item.L_ITEM_C = 1;
		item.L_EVT = string.Empty;
		WriteItemLog(item);
	}
    #endregion
    #region 2016-12-07 소모성 아이템 제임스의 선물 상자
    /// <summary>
    /// Item record to go with MoneyLogJamesGiftBox, using "ITEM_37"; unlike the daily heart, the
    /// count comes from the caller.
    /// </summary>
    public static void ItemLogJamesGiftBox(int playLevel, int itemCount) {
		ItemLog item = new ItemLog();
		item.L_TAG = "Item";
		if(playLevel != -1)
			item.L_ULV = playLevel.ToString();
		else {
			item.L_ULV = userLevel.ToString();
		}
		item.L_ITEM = "ITEM_37";
		item.L_ITEM_C = itemCount;
		item.L_EVT = string.Empty;
		WriteItemLog(item);
    }
    #endregion

    /// <summary>
    /// Always logs at userLevel with count 1 and the caller's code. ChristmasPackageItemEvent below
    /// builds an identical record, so the two can be told apart only by the code passed in.
    /// </summary>
    public static void TimeBaseHearItemEvent(string itemCode) {
        ItemLog item = new ItemLog();
        item.L_TAG = "Item";
		item.L_ULV = userLevel.ToString();
		item.L_ITEM = itemCode;
		item.L_ITEM_C = 1;
		item.L_EVT = string.Empty;
		WriteItemLog(item);
    }

    #region 2017-08-16 크리스마스 패키지 구매 보상
    public static void ChristmasPackageItemEvent(string itemCode) {
        ItemLog item = new ItemLog();
		item.L_TAG = "Item";
		item.L_ULV = userLevel.ToString();
		item.L_ITEM = itemCode;
		item.L_ITEM_C = 1;
		item.L_EVT = string.Empty;
		WriteItemLog(item);
    }
    #endregion

    #endregion
    #region Connect Log, User Info

    /// <summary>
    /// The three balances are assigned from LPCommon without ToString, so they reach the serializer
    /// as their own types. WriteConnectLog then sends this record and a fresh profile with isUpdate
    /// false.
    /// </summary>
    public static void ConnectEvent() {
		ConnectLog connect = new ConnectLog();
		connect.L_ULV = userLevel.ToString();
		connect.L_PCASH = LPCommon.instance.ruby;
		connect.L_FPNT = LPCommon.instance.friendCoin;
		connect.L_APNT = LPCommon.instance.heartCount;
		WriteConnectLog(connect);
	}

    /// <summary>
    /// Takes a full profile snapshot on each call: mid, level, three balances, the count of
    /// _lstGameFriends and GetMinimonStatus(). It runs after every money write and every connect,
    /// so everything it reads must be ready whenever those are called.
    /// </summary>
    public static void UserInfoEvent(bool isUpdate) {
		UserInfoLog user = new UserInfoLog();
		user.L_MID = LPCommon.instance.user._profile._mid;
		user.L_ULV = userLevel.ToString();
		user.L_PCASH = LPCommon.instance.ruby;
		user.L_FPNT = LPCommon.instance.friendCoin;
		user.L_APNT = LPCommon.instance.heartCount;
		user.L_FRN = LPGameData.instance._lstGameFriends.Count;
		user.L_CHAR = LPGameData.instance.GetMinimonStatus();
		WriteUserInfoLog(user, isUpdate);
	}

    /// <summary>
    /// The int tag is turned into text, and name goes into L_STR1 unchanged.
    /// </summary>
    public static void MinimonInfoEvent(int tag, string name) {
		MinimonInfoLog minimon = new MinimonInfoLog();
		minimon.L_TAG = tag.ToString();
		minimon.L_MID = LPCommon.instance.user._profile._mid;
		minimon.L_ULV = userLevel.ToString();
        minimon.L_STR1 = name;
		WriteMinimonInfoLog(minimon);
	}
    #endregion

    #region 아이템 코드 맵핑

    /// <summary>
    /// Maps each listed IngredientType value to a fixed code by switching on the numeric id. Any
    /// other id gives "NO_ING_CODE = " plus the id (500 gives "NO_ING_CODE = 500");
    /// GetCodeCommonRewardType searches for that marker.
    /// </summary>
    public static string GetCodeIngredients(int ingredientId) 
        {
        string code = string.Empty;

        // The outer cast changes nothing because the parameter is already an int; each case casts
        // its enum member to int so the comparison is between ints.
        switch ((int)ingredientId) {
            case (int)IngredientType.ING_ANUS:
            code = "ITEM_62";
                break;
            case (int)IngredientType.ING_BEGORMASH:
                code = "ITEM_63"; 
                break;
            case (int)IngredientType.ING_BEND:
                code = "ITEM_64";
                break;
            case (int)IngredientType.ING_BINGO:
                code = "ITEM_65";
                break;
            case (int)IngredientType.ING_BURGER:
                code = "ITEM_66";
                break;
            case (int)IngredientType.ING_CAKE:
                code = "ITEM_67";
                break;
            case (int)IngredientType.ING_CHEESE:
                code = "ITEM_68";
                break;
            case (int)IngredientType.ING_CHOCO:
                code = "ITEM_69";
                break;
            case (int)IngredientType.ING_COFFESTEAK:
                code = "ITEM_70";
                break;
            case (int)IngredientType.ING_CONTI:
                code = "ITEM_71";
                break;
            case (int)IngredientType.ING_CREAM:
                code = "ITEM_72";
                break;
            case (int)IngredientType.ING_ELITE:
                code = "ITEM_73";
                break;
            case (int)IngredientType.ING_EMG:
                code = "ITEM_74";
					break;
				case (int)IngredientType.ING_FINANACE:
                code = "ITEM_75";
					break;
				case (int)IngredientType.ING_GENIUS:
                code = "ITEM_76";
					break;
				case (int)IngredientType.ING_GOLD:
                code = "ITEM_77";
					break;
				case (int)IngredientType.ING_HOTDOGSOETP:
                code = "ITEM_78";
					break;
				case (int)IngredientType.ING_HOWDY:
                code = "ITEM_79";
					break;
				case (int)IngredientType.ING_INFINITY:
                code = "ITEM_80";
					break;
				case (int)IngredientType.ING_MARTELE:
                code = "ITEM_81";
					break;
				case (int)IngredientType.ING_MEIJI:
                code = "ITEM_82";
					break;
				case (int)IngredientType.ING_MONARCH:
                code = "ITEM_83";
					break;
				case (int)IngredientType.ING_MV:
                code = "ITEM_84";
					break;
				case (int)IngredientType.ING_NATURE:
                code = "ITEM_85";
					break;
				case (int)IngredientType.ING_OP:
                code = "ITEM_86";
					break;
				case (int)IngredientType.ING_PLATINUM:
                code = "ITEM_87";
					break;
				case (int)IngredientType.ING_RICHLAND:
                code = "ITEM_88";
					break;
				case (int)IngredientType.ING_SBC:
                code = "ITEM_89";
					break;
				case (int)IngredientType.ING_SOCIETY:
                code = "ITEM_90";
					break;
				case (int)IngredientType.ING_SONIC:
                code = "ITEM_91";
					break;
				case (int)IngredientType.ING_SUGAR:
                code = "ITEM_92";
					break;
				case (int)IngredientType.ING_TACO:
                code = "ITEM_93";
					break;
				case (int)IngredientType.ING_CARROT:
                code = "ITEM_94";
					break;
				default:
                code = "NO_ING_CODE = " + ingredientId;
					break;
				}

				return code;
			}

    /// <summary>
    /// Looks up ItemInfo first and branches on its strType: treasure and gatcha boxes map by
    /// param1, and everything else maps by the id itself as an ItemType. In the box branches, the
    /// failure text holds itemType, not param1: a Gatchabox with param1 9 and id 120 gives
    /// "NO_ITEM_CODE = 120".
    /// </summary>
    public static string GetCodeItemType(int itemType) {
        string code = string.Empty;
        LPGameData.ItemInfo itemInfo = LPGameData.instance.GetItemInfo(itemType);

        if (itemInfo.strType == "Treasurebox") {
            // param1 picks the code directly; 10003 gives "ITEM_97".
            switch(itemInfo.param1)
                {
                    case 10001:
                code = "ITEM_95";
                        break;
                    case 10002:
                    code = "ITEM_96";
                        break;
                    case 10003:
                    code = "ITEM_97";
                        break;
                    case 10004:
                    code = "ITEM_98";
                        break;
                    case 10005:
                    code = "ITEM_99";
                        break;
                    case 10006:
                    code = "ITEM_100";
                        break;
                    default:
                    code = "NO_ITEM_CODE = " + itemType;
                        break;
                }
            }
        else if (itemInfo.strType == "Gatchabox") {
            // Same idea for gatcha boxes; param1 3 gives "ITEM_47".
            switch (itemInfo.param1) {
                    case 1:
                    code = "ITEM_45";
                        break;
                    case 2:
                    code = "ITEM_46";
                        break;
                    case 3:
                    code = "ITEM_47";
                        break;
                    case 4:
                    code = "ITEM_48";
                        break;
                    case 5:
                    code = "ITEM_49";
                        break;
                    default:
                    code = "NO_ITEM_CODE = " + itemType;
                        break;
                }
            }
        else
            {
			// Casting an int to ItemType always succeeds in C#, so a number with no matching
			// member simply reaches default.
			switch((ItemType)itemType)
                {
				case ItemType.IT_ADDMOVE:
                        code = "ITEM_1";
					break;
				case ItemType.IT_ADDMOVE_FIVE:
                    code = "ITEM_2";
					break;
				case ItemType.IT_RAINBOW:
                    code = "ITEM_3";
					break;
				case ItemType.IT_MIXBALL:
                    code = "ITEM_4";
					break;
				case ItemType.IT_HAMMER:
                    code = "ITEM_5";
					break;
				case ItemType.IT_REFRESH:
                    code = "ITEM_6";
					break;
				case ItemType.IT_MAGICWAND:
                    code = "ITEM_7";
					break;
				case ItemType.IT_FAILMOVE:
                    code = "ITEM_8";
					break;
				case ItemType.IT_FAILBOMB:
                    code = "ITEM_9";
					break;
				case ItemType.IT_FAILMOVE_BOMB:
                    code = "ITEM_10";
					break;
				case ItemType.IT_FAILMOVE_PKG_01:
                    //소모성으로 변경 됨
                    code = "ITEM_13";
					break;
				case ItemType.IT_FAILMOVE_PKG_04:
                    //소모성으로 변경 됨
                    code = "ITEM_14";
					break;
				case ItemType.IT_FAILMOVE_PKG_07:
          //소모성으로 변경 됨
                    code = "ITEM_15";
					break;
				case ItemType.IT_FAILMOVE_PKG_02:
          //소모성으로 변경 됨
                    code = "ITEM_16";
                    break;
                case ItemType.IT_FAILMOVE_PKG_05:
          //소모성으로 변경 됨
                    code = "ITEM_17";
					break;
                case ItemType.IT_FAILMOVE_PKG_08:
          //소모성으로 변경 됨
                    code = "ITEM_18";
                    break;
                case ItemType.IT_FAILMOVE_PKG_03:
          //소모성으로 변경 됨
                    code = "ITEM_19";
					break;
				case ItemType.IT_FAILMOVE_PKG_06:
          //소모성으로 변경 됨
                    code = "ITEM_20";
					break;
				case ItemType.IT_FAILMOVE_PKG_09:
          //소모성으로 변경 됨
                    code = "ITEM_21";
					break;
				case ItemType.IT_LEVEL_SKIP:
                    code = "ITEM_22";
					break;
        case ItemType.IT_MAGIC_HAND:
                    code = "ITEM_27";
                break;
        case ItemType.IT_BOMB_TRIGGER:
                    code = "ITEM_28";
				break;
				default:
                code = "NO_ITEM_CODE = " + itemType;
					break;
				}
			}

		return code;
	}

    /// <summary>
    /// Finds the reward in _dicRewardInfo and branches on strType. An id that is not a key gives
    /// "NO_CODE = " plus the id. Sticker always maps to one code, while GatchaTicket, Buff and
    /// Minimon map by the reward's itemType.
    /// </summary>
    public static string GetCodeCommonRewardType(int commonRewardType) {
        string code = string.Empty;

		if (LPGameData.instance._dicRewardInfo.ContainsKey(commonRewardType)) {
			LPGameData.RewardInfo current = LPGameData.instance._dicRewardInfo[commonRewardType];
			if (current.strType == "Sticker") {
                code = "ITEM_41";
			} else if (current.strType == "GatchaTicket") {
				// itemType 1 gives "ITEM_44" and 2 gives "ITEM_43"; any other value falls to the
				// NO_CODE form with the reward id.
				switch (current.itemType) {
					case 1:
                    code = "ITEM_44";
						break;
					case 2:
                    code = "ITEM_43";
						break;
					default:
                        code = "NO_CODE = " + commonRewardType;
						break;
				}
			} else if (current.strType == "Buff") {
				// Only itemType 2001 and 3001 have codes; other buffs fall to the NO_CODE form.
				switch (current.itemType) {
					case 2001:
                        code = "ITEM_26";
						break;
					case 3001:
						code = "ITEM_32";
						break;
					default:
						code = "NO_CODE = " + commonRewardType;
						break;
				}
			} else if (current.strType == "Ingredients") {
				// Passes the reward's itemType to GetCodeIngredients and replaces its failure
				// marker, so every miss from this method reads "NO_CODE = " plus the reward id;
				// reward 210 with an ingredient that has no case gives "NO_CODE = 210".
				code = GetCodeIngredients(current.itemType);
                    if (string.IsNullOrEmpty(code) || code.Contains("NO_ING_CODE")) {
                        code = "NO_CODE = " + commonRewardType;
                    }
			} else if (current.strType == "Item") {
				// GetCodeItemType receives the reward's itemType, not the reward id, and its
				// "NO_ITEM_CODE" misses are rewritten the same way.
				code = GetCodeItemType(current.itemType);
                    if (string.IsNullOrEmpty(code) || code.Contains("NO_ITEM_CODE")) {
                        code = "NO_CODE = " + commonRewardType;
                    }
			} else if (current.strType == "Minimon") {
					// Only the listed minimon itemType values have codes; any other value falls to
					// the NO_CODE form.
					switch (current.itemType) {
						case 15:
					code = "ITEM_40";
							break;
						case 32:
					code = "ITEM_42";
							break;
				case 37:
					code = "ITEM_50";
							break;
				case 38:
					code = "ITEM_51";
							break;
				case 39:
					code = "ITEM_52";
							break;
				case 40:
					code = "ITEM_53";
							break;
				case 41:
					code = "ITEM_54";
							break;
				case 42:
					code = "ITEM_55";
							break;
				case 58:
					code = "ITEM_59";
							break;
				case 59:
					code = "ITEM_60";
							break;
				case 60:
					code = "ITEM_61";
							break;
						default:
					code = "NO_CODE = " + commonRewardType;
							break;
					}
				} else {
				// For any other strType, the reward id itself is cast to CommonRewardType, not
				// current.itemType. If the id equals CRT_RUBY the code is "ITEM_11", and a number
				// with no matching member reaches default.
				switch ((CommonRewardType)commonRewardType)
					{
						case CommonRewardType.CRT_ADDMOVE_THREE:
					code = "ITEM_1";
							break;
						case CommonRewardType.CRT_ADDMOVE_FIVE:
					code = "ITEM_2";
							break;
						case CommonRewardType.CRT_MIX_BALL:
					code = "ITEM_4";
							break;
						case CommonRewardType.CRT_HAMMER:
					code = "ITEM_5";
							break;
						case CommonRewardType.CRT_MAGICSTICK:
					code = "ITEM_7";
							break;
						case CommonRewardType.CRT_RAINBOW_BALL:
					code = "ITEM_3";
							break;
						case CommonRewardType.CRT_REFRESH:
					code = "ITEM_6";
							break;
				case CommonRewardType.CRT_RUBY:
					code = "ITEM_11";
							break;
				case CommonRewardType.CRT_HEART:
					code = "ITEM_12";
							break;
				case CommonRewardType.CRT_MAGIC_HAND:
					code = "ITEM_27";
							break;
				case CommonRewardType.CRT_BOMB_TRIGGER:
					code = "ITEM_28";
							break;
						default:
                    code = "NO_CODE = " + commonRewardType;
							break;
					}
				}
			} else {
				code = "NO_CODE = " + commonRewardType;
			}

		return code;
	}

    /// <summary>
    /// false gives "ITEM_38" and true gives "ITEM_39".
    /// </summary>
    public static string GetCodeWeeklyMission(bool isAllComplete)
    {
        if(isAllComplete == false)
        {
            return "ITEM_38";
        }
        
        return "ITEM_39";
	}

	/// <summary>
	/// Covers only three ItemType members. Any other id gives "NO_CODE = " plus the id, the same
	/// prefix reward misses use, so the text alone does not show which mapping failed.
	/// </summary>
	public static string GetCodeFreeEquipItemType(int itemType) {
        string code = string.Empty;

		switch ((ItemType)itemType) {
			case ItemType.IT_ADDMOVE:
                code = "ITEM_33";
					break;
			case ItemType.IT_MIXBALL:
                code = "ITEM_34";
					break;
			case ItemType.IT_RAINBOW:
                code = "ITEM_35";
					break;
			default:
                    code = "NO_CODE = " + itemType;
					break;
			}

		return code;
	}
	#endregion
    #region 로깅 징검 다리
    /// <summary>
    /// Copies the record into a new dictionary and adds L_LOGTYPE "MONEY", the player's mid and a
    /// timestamp. It then serializes the dictionary, logs it locally, tracks it under the same
    /// event name and flushes. Last it calls UserInfoEvent(true); WriteUserInfoLog calls neither
    /// writer back, so the chain stops there.
    /// </summary>
    public static void WriteMoneyLog(MoneyLog money) {
        string eventName = "MONEY";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_LOGTYPE"] = eventName;
		data["L_TAG"] = money.L_TAG;
		// The mid is read here rather than stored on MoneyLog, so LPCommon.instance.user._profile
		// must be set before any money record is written.
		data["L_MID"] = LPCommon.instance.user._profile._mid;
		data["L_ULV"] = money.L_ULV;
		data["L_MRSN"] = money.L_MRSN;
		data["L_MRSN_DTL"] = money.L_MRSN_DTL;
		data["L_EVT"] = money.L_EVT;
		data["L_PMONEY_C"] = money.L_PMONEY_C;
		data["L_FMONEY_C"] = money.L_FMONEY_C;
		data["L_PMONEY_A"] = money.L_PMONEY_A;
		data["L_FMONEY_A"] =  money.L_FMONEY_A;
		// DateTime.Now gives local time. The format puts the date, a space, then 24-hour time, so
		// 2:05:09 PM ends in "140509".
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
		string s = Json.Serialize(data);
		Logger.Log(s);
        // The JSON text and the event name are passed together. Each record is tracked and then
        // flushed in the same call, rather than leaving the flush to FlushAllEvents.
        Growthy.Growthy.trackCustomEvent(s, eventName);
		Growthy.Growthy.flushCustomEvents();
        // Runs only after the money record has been tracked and flushed, so the profile snapshot
        // follows the record and reads the LPCommon values as they are at that point.
        UserInfoEvent(true);
	}

    /// <summary>
    /// Same steps as WriteMoneyLog, with L_LOGTYPE "SOCIAL" and the two friend fields, but no
    /// profile send afterwards.
    /// </summary>
    public static void WriteSocialLog(SocialLog social) {
        string eventName = "SOCIAL";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_LOGTYPE"] = eventName;
		data["L_TAG"] = social.L_TAG;
		data["L_MID"] = LPCommon.instance.user._profile._mid;
		data["L_ULV"] = social.L_ULV;
		data["L_FRN_MID"] = social.L_FRN_MID;
		data["L_FRN_GID"] = social.L_FRN_GID;
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
		string s = Json.Serialize(data);
		Logger.Log(s);
        Growthy.Growthy.trackCustomEvent(s, eventName);
		Growthy.Growthy.flushCustomEvents();
	}

    /// <summary>
    /// Adds values PlayLog does not carry: L_GMOD "3" and the text "0" for L_CASH_G, L_GOLD_G and
    /// L_EXPR_G. L_SCR and L_PTM are copied from the record without conversion; the other record
    /// fields are strings.
    /// </summary>
    public static void WritePlayLog(PlayLog play) {
        string eventName = "PLAYEND";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_LOGTYPE"] = eventName;
		data["L_TAG"] = play.L_TAG;
		data["L_MID"] = LPCommon.instance.user._profile._mid;
		data["L_ULV"] = play.L_ULV;
		data["L_ULV_S"] = play.L_ULV_S;
		data["L_GMOD"] = "3";
		data["L_SCR"] = play.L_SCR;
		data["L_CASH_G"] = "0";
		data["L_GOLD_G"] = "0";
		data["L_EXPR_G"] = "0";
		data["L_PTM"] = play.L_PTM;
		data["L_STG"] = play.L_STG;
		data["L_PWIN"] = play.L_PWIN;
		data["L_STR1"] = play.L_STR1;
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
		string s = Json.Serialize(data);
		Logger.Log(s);
        Growthy.Growthy.trackCustomEvent(s, eventName);
		Growthy.Growthy.flushCustomEvents();
	}

    /// <summary>
    /// L_ILV is always empty, and the event name is "ITEM" whether the tag is "Item", "Ingredient"
    /// or empty.
    /// </summary>
    public static void WriteItemLog(ItemLog item) {
        string eventName = "ITEM";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_LOGTYPE"] = eventName;
		data["L_TAG"] = item.L_TAG;
		data["L_MID"] = LPCommon.instance.user._profile._mid;
		data["L_ULV"] = item.L_ULV;
		data["L_ITEM"] = item.L_ITEM;
		data["L_ILV"] = string.Empty;
		data["L_ITEM_C"] = item.L_ITEM_C;
		data["L_EVT"] = item.L_EVT;
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
		string s = Json.Serialize(data);
		Logger.Log(s);
        Growthy.Growthy.trackCustomEvent(s, eventName);
		Growthy.Growthy.flushCustomEvents();
	}

    /// <summary>
    /// L_TAG is fixed at "1", and L_FCASH, L_PGOLD and L_FGOLD are the int 0, not the text "0" the
    /// money records use. After tracking and flushing, it calls UserInfoEvent(false), the one place
    /// the profile is sent without the update flag.
    /// </summary>
    public static void WriteConnectLog(ConnectLog connect) {
        string eventName = "CONNECT";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_LOGTYPE"] = eventName;
		data["L_TAG"] = "1";
		data["L_MID"] = LPCommon.instance.user._profile._mid;
		data["L_ULV"] = connect.L_ULV;
		data["L_PCASH"] = connect.L_PCASH;
		data["L_FCASH"] = 0;
		data["L_PGOLD"] = 0;
		data["L_FGOLD"] = 0;
		data["L_FPNT"] = connect.L_FPNT;
		data["L_APNT"] = connect.L_APNT;
		data["L_INPATH"] = string.Empty;
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
		string s = Json.Serialize(data);
		Logger.Log(s);
        Growthy.Growthy.trackCustomEvent(s, eventName);
		Growthy.Growthy.flushCustomEvents();
        UserInfoEvent(false);
	}

    /// <summary>
    /// Unlike the other writers, this dictionary has no L_LOGTYPE or L_TAG. It goes to sendProfile
    /// with isUpdate instead of trackCustomEvent, and no flush follows. L_TUTORIAL, L_CID and L_CLV
    /// are always empty.
    /// </summary>
    public static void WriteUserInfoLog(UserInfoLog user, bool isUpdate) {
        string eventName = "USERINFO";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_MID"] = LPCommon.instance.user._profile._mid;
		data["L_ULV"] = user.L_ULV;
		data["L_PCASH"] = user.L_PCASH;
		data["L_FCASH"] = 0;
		data["L_PGOLD"] = 0;
		data["L_FGOLD"] = 0;
		data["L_FPNT"] = user.L_FPNT;
		data["L_APNT"] = user.L_APNT;
		data["L_FRN"] = user.L_FRN;
		data["L_TUTORIAL"] = string.Empty;
		data["L_CHAR"] = user.L_CHAR;
		data["L_CID"] = string.Empty;
		data["L_CLV"] = string.Empty;
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
        string s = Json.Serialize(data);
		Logger.Log(s);
        Growthy.Growthy.sendProfile(s, isUpdate);
	}

    /// <summary>
    /// The tracked event name is "SPECIFIC" while the payload's L_LOGTYPE is "PET". L_MID comes
    /// from the record, which MinimonInfoEvent fills from the same profile the other writers read
    /// directly.
    /// </summary>
    public static void WriteMinimonInfoLog(MinimonInfoLog minimon) {
        string eventName = "SPECIFIC";
		Dictionary<string,object> data = new Dictionary<string,object>();
		data["L_LOGTYPE"] = "PET";
		data["L_TAG"] = minimon.L_TAG;
		data["L_MID"] = minimon.L_MID;
		data["L_ULV"] = minimon.L_ULV;
		data["L_CDT"] = System.DateTime.Now.ToString("yyyyMMdd HHmmss");
        data["L_STR1"] = minimon.L_STR1;
        string s = Json.Serialize(data);
		Logger.Log(s);
        Growthy.Growthy.trackCustomEvent(s, eventName);
		Growthy.Growthy.flushCustomEvents();
	}

    /**
     * 
     * @param seqValue 값
     * @param seqName 시퀀스 이벤트명
     */
    public static void TrackSequentialEvent(string seqValue, string seqName) {
        // Forwards both strings to Growthy unchanged; unlike the writers above, nothing is written
        // to Logger and no flush follows.
        Growthy.Growthy.trackSequentialEvent(seqValue, seqName);
    }

    public static void FlushAllEvents() {
        // Calls Growthy's flushAllEvents, a wider call than the flushCustomEvents each writer
        // makes right after tracking.
        Growthy.Growthy.flushAllEvents();
    }
    #endregion
}
