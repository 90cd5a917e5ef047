using System;

/*==============================================================*/
/* DEFINITIONS                                                  */
/* 
/* NOTE
 * 코드상에 번호를 부여하지 않습니다.
 * 새로운 타입은 상단에 추가해 주시면 마지막 하드 엔코딩된 번호에 +1을 해서
 * 불러오게 됩니다.
 */
/*==============================================================*/

/**
 *  로그인 이벤트 타입
 */
public enum LOGIN_EVT
{
  EVT_LOGIN = 1,
  EVT_ATTEND,     // 출석부 이벤트
  MAX
}

/**
 *  팝업 타입
 */
internal enum PopupType
{
    PT_RANKING = 1,
    PT_INVITE,
    PT_PRESENT,
    PT_GAMEOVEN
}

public enum FL_POPUP_TYPE
{
  INVITE = 1,
  GIFT,        //재화,선물
  WAKEUP,        //오랜만에 접속 팝업
  JAMES,        //제임스의 선물
  MAX
}

/**
 *  그레이트 로비뷰 렌더링 타입
 */
public enum LOBBY_VIEW
{
  STAGE_LOBBY = 1,
  LEVEL_LOBBY,  // 스테이지 선택
  MAX
}

//다음 스테이지 타입
//LEVEL_END_UI에서 사용
public enum NEXT_LEVEL_TYPE
{
  NORMAL = 1,
  GATE,
  LAST,
  MAX
}

/**
 * 유저의 OS 타입
 * 채널 센터에서 사용. 숫자가 증가될때 숫자를 누적해서 설정하도록 함
 */
internal enum OsType
{
    /// <summary>
    /// Bit flags for OS filtering. OS_ETC (3) equals OS_IOS | OS_ANDROID. OS_ALL (0x0f) also covers
    /// two more unnamed bits.
    /// </summary>
    OS_IOS = 0x01,          //0b00000001
    OS_ANDROID = 0x02,          //0b00000010
    OS_ETC = 0x03,          //0b00000011
    OS_ALL = 0x0f,          //0b00001111
}

/**
 * LITMUS 연동 관련 정의
 *
 * CMD : 서버 체크 요청의 결과 상태 코드 정의
 * 로컬 체크의 에러 Litmus에서 서버체크로 리턴받은 에러 코드와 일치됨
 */
public enum LGCommand
{
    //CMD
    UNKNOWN = -1,
    /// <summary>
    /// Command codes are grouped by hundreds per area, for example login at 100–102 and billing at
    /// 400.
    /// </summary>
    CMD_INIT = 10,
    CMD_INTERNAL_CHECK = 11,
    CMD_LOGIN = 100,
    CMD_LEAD_LINE_LOGIN = 101,
    CMD_DEL_AUTH_INFO = 102,
    CMD_LITMUS = 200,
    CMD_LAN = 300,
    CMD_BILLING = 400,
}

/**
 * LpStatus : 멀티 플랫폼 로긴 상태 정의
 *
 * iOS, Android Client에서 사용하는 상태 코드
 * 유니티 로컬에서 발생된 에러는 음수의 값을 가지도록 함
 */
public enum LGStatus
{
    //STAT
    UNKNOWN = -1,
    STAT_SUCCESS = 0,
    STAT_FAILURE = 1,
    STAT_LOGIN_CANCEL = 10,
    STAT_UPDATED_LOGIN_INFO = 11,           //체크하고 변경된 정보 내려주기
    STAT_REFRESH_APP_INFO = 20,
    //litmus
    STAT_MAINTENANCE = 21,
    STAT_FORCE_UPDATE = 22,
    STAT_NOT_DETECT_MAINTENANCE_FORCE_UPDATE = 23,
    STAT_WHITE_LIST_USER = 26,
    //cheating
    STAT_NOT_DETECT_CHEATING = 30,
    STAT_DETECT_ROOTING = 31,
    STAT_DETECT_CHEATING = 32,
    STAT_USER_DISAGREE_GETTING_LOG = 33,
    STAT_USER_AGREE_GETTING_LOG = 34,
    STAT_LITMUS_INIT_FAIL = 35,
    /// <summary>
    /// This value sits outside the small sequential range. 0x20200 is 131584 in decimal.
    /// </summary>
    STAT_EXPIRED_ACCESS_TOKEN = 0x20200,
}

/**
 * 로그인 타입
 */
internal enum LoginType
{
    LT_GUEST = 1,
    LT_LINE
}
/**
 *
 */
internal enum MailBoxType
{
    MBT_MESSAGE = 1,
    MBT_GIFT
}
/**
 * 메일 타입
 * GateWay API스펙 정의서에 명시된 값과 일치
 */
internal enum MailType
{
    /// <summary>
    /// Values are implicit and start at 0, so the position of each member is its code. Inserting or
    /// reordering members shifts every following code.
    /// </summary>
    MT_NONE,                //노멀 메일
    MT_HEART,               //하트 쿠폰
    MT_HEART_REQ,           //하트 요청 메일
    MT_GAMEITEM,            //아이템 메일
    MT_INVITE,              //초대장 도착 메일
    MT_ADMIN,               //관리자 보상 메일
    MT_EVENT_REWARD,        //이벤트 보상 메일 - 오븐, 로그인, 룰렛
    MT_ATTENDANCE,          //출석부 보상 메일
    MT_GAMEOVEN,            //게임 오븐

    MT_PROMOTION_COUPON,    //쿠폰으로 받은 보상을 담은 메일
    MT_NOTICE_REWARD,       //공지 도착 메일
    MT_INVITE_REWARD,       //초대 보상 메일
    MT_LEVEL_CLEAR_REWARD_MAIL, //스테이지 클리어 보상 메일

    MT_FROM_LINE_OFFICIAL,  //공식계정 접속 이벤트 보상 메일
    MT_WELCOME_NEWBIE,      //뉴비 돌아오는 날 자 보상 메일
    MT_COMEBACK,            // 복귀 유저 발송 메일
    MT_COMEBACK_REQ_SEND_REWARD, //복귀 유저 특별 요청사항 메일
    MT_JAMES_GIFT,          // 제임스의 선물

    MT_EVENT_LEVEL_CLEAR_REWARD,      // 특정 레벨 클리어 후 보상으로 받을 수 있는 메일 // iOS, Android, Pop2
    MT_DAILY_MISSION_REWARD,          // 일간 미션 보상 // iOS, Android, Pop2
	MT_WEEKLY_MISSION_REWARD,         // 주간 미션 보상 // iOS, Android, Pop2
	MT_LUCKY_CHAIN,                   // 행운의 체인 보상 // iOS, Android
    MT_NPC_OVERTAKE,
    MT_MINIMON_LEVEL_REWARD,          // 미니몬 클리어 보상들 (일일/주간 미션, 티켓) // Android, Android, POP2
    MT_CHRISTMAS_PACKAGE,             // 크리스마스 패키지 보상 // POP2 only
    MT_LUCKY_BAG_OPEN_RESULT,        // 럭키가방을 오픈 했을 때 추가 수량 보상 // POP2 only

    MT_COLLECT_EVENT_REWARD,          //수집 이벤트 보상 // iOS, Android, POP2
    MT_PURCHASE_BONUS,          // 패키지 구매 보상 // POP2 ONLY
    MT_LEVEL_CLEAR_INGR_GATHER, // 레벨클리어 이벤트 재료 지급    
    MT_EVOLUTION_COMPLETE_REWARD, // 재료모으기 진화 완료 보상 메일

    // 트레져아일랜드 2016.12.01 추가
    MT_TREASURE_ISLAND_MAP,     // 트레져 아일랜드 맵 완성 보상
    MT_TREASURE_ISLAND_REWARD,  // 트레져 아일랜드 최종 보상

    // Event mails listed by MessageListItem.
    MT_RUBY_PROMOTION,
    MT_EVENT_ATTEND,
    MT_EVENT_STAMP,
    MT_EVENT_FRIENDS,
    MT_EVENT_INVITE_FRIEND_REWARD,
    MT_EVENT_CLEAR_REWARD,
    MT_EVENT_ATTENDANCE_REWARD_LINE,
    MT_EVENT_WELCOME_STAMP,
    MT_EVENT_COME_BACK,
    MT_EVENT_WAKEUP,
    MT_EVENT_JAMES_RELAY,
    MT_EVENT_LEVEL_CLEAR_SPE_REWARD,
    MT_EVENT_MISSION_DAY_CLEAR,
    MT_EVENT_MISSION_WEEKLY_CLEAR,
    EMT_EVENT_LUCKYCHAIN_SUCCESS,
    MT_EVENT_SALLY_MSG_GACHA,
    MT_EVENT_COLLECT_MINIMON,
    MT_EVENT_CHRISTMAS,
    MT_EVENT_LUCKYBAG,
    MT_EVENT_BLOSSOM_16,
    MT_EVENT_ADDRUBY,
    MT_EVENT_BIGWIN,
    MT_EVENT_MAXREWARD,
    MT_EVENT_TREASURE,
    MT_EVENT_TREASURE_OPEN,
}

/**
 * 미션 타입
 *  상하, 좌우 (jelly : 슈거 크래시 + jewel: 젤리) 죠!
 *  코드상에 번호를 부여하지 않습니다.
 *  새로운 타입은 상단에 추가해 주시면 마지막 하드 엔코딩된 번호에
 *  +1을 해서 불러오게 됩니다.
 */
public enum MissionType
{
  /// <summary>
  /// Unlike most enums here, this one starts at 0 after a -1 sentinel. The members after GoalScore
  /// take 1 through 8 by position.
  /// </summary>
  None = -1,
  GoalScore = 0,
  JellyClear,
  CakeMove,
  BlockClear,
  HyperClear,
  EggClear,
  ThiefClear,
  BossClear,
  ChainmanClear,
}

/**
 * 다른 통화의 타입
 * GateWay 쪽 화폐 타입이 Ruby와 FriendsCoin 밖에 없으나,
 * 로컬에서는 그 이상으로 사용할 수도 있으니 정의해 둠
 */
internal enum MoneyType
{
    MT_RUBY = 1,
    MT_FRIENDSCOIN,
}

/**
 * 아이템 타입
 */
internal enum ItemType
{
    IT_ADDMOVE = 1,     // 3 스텝 추가
    IT_ADDMOVE_FIVE,    // 5 스텝 추가
    IT_RAINBOW,
    IT_MIXBALL,
    IT_HAMMER,
    IT_REFRESH,
    IT_MAGICWAND,       // 보드 전체 수집 완료
    IT_FAILMOVE,        // 실패후 3 스텝 추가
    IT_FAILBOMB,        // 실패후 보드 2개 수집 완료
    IT_FAILMOVE_BOMB,   // 실패후 3스텝 추가 + 보드 2개 수집 완료
    IT_LEVEL_SKIP,      // 실패후 레벨 스킵
    IT_MAGIC_HAND,	    // 마법의 손
    IT_BOMB_TRIGGER,    // 노하우 보물 상자
    /// <summary>
    /// Explicit 20 leaves a gap after IT_BOMB_TRIGGER (13). The package items run from 20 to 28.
    /// </summary>
    IT_FAILMOVE_PKG_01 = 20,	// 실패후 5 스텝 추가
    IT_FAILMOVE_PKG_02,	// 실패후 3 스텝 추가 + 보드 2개 수집 완료
    IT_FAILMOVE_PKG_03,	// 실패후 3스텝 추가 + 보드 1개 수집 완료
    IT_FAILMOVE_PKG_04,	// 실패후 50젤리 수집 추가
    IT_FAILMOVE_PKG_05,	// 실패후 50초콜릿 수집 추가
    IT_FAILMOVE_PKG_06,	// 실패후 50조각 수집 추가
    IT_FAILMOVE_PKG_07,	// 실패후 75젤리 수집 추가
    IT_FAILMOVE_PKG_08,	// 실패후 75초콜릿 수집 추가
    IT_FAILMOVE_PKG_09,	// 실패후 75조각 수집 추가
    IT_ADD_HEART,
    IT_SLINGSHOT,
}

/**
 * 보상 타입
 */
internal enum CommonRewardType
{
    /// <summary>
    /// Implicit numbering continues from 1 through CRT_TIMEBASE_FREEHEART_2HOUR (16). The
    /// multi-line comment inside the list does not add a member.
    /// </summary>
    CRT_RUBY = 1,					// 루비				: number
    CRT_HEART,						// 하트				: number
    CRT_FRIEND_COIN,				// 캔디쿠폰 or 코인	: number

    CRT_ADDMOVE_THREE,				// 아이템(스텝 3개 추가)			: number
    CRT_RAINBOW_BALL,				// 아이템(무지개 캔디 1개)		: number
    CRT_MIX_BALL,					// 아이템(+와! 조각 3개)		: number
    CRT_ADDMOVE_FIVE,				// 아이템							: number
    CRT_HAMMER,						// 아이템(초코망치 1개)			: number
    CRT_MAGICSTICK,					// 아이템(요술봉 1개)			: number
    CRT_REFRESH,					// 아이템(초코잼 1개)			: number

    CRT_TIMEBASE_FREEHEART_1HOUR,	// 1시간 시간제 무료하트		: number	: 유저가 시간제 무료하트를 가지고 있을 경우, 시간을
    //				싹 다 밀고 다시 셋팅함(gateway에서  하트를 모두 지우고,
    //				로컬에서 무료 하트 클래스를 다시 만듬
    CRT_MAGIC_HAND,					// 아이템(마법의 손)			: number
    CRT_BOMB_TRIGGER,				// 아이템(폭발 2개)				: number

    CRT_MOVE_BUFF_FREE_1HOUR,		// 스테이지 클리어 시 최소 스텝 +3
    CRT_MOVE_BUFF_FREE_2HOUR,		// 스테이지 클리어 시 최소 스텝 +3 : 유효시간(2시간)

    CRT_TIMEBASE_FREEHEART_2HOUR	// 2시간제 무료하트
};


/**
 * 상점에서 판매하는 제품의 카테고리
 */

internal enum GoodsType
{
    Heart = 1,              // 1 : 하트

    TimebaseHeart,          // 2 : 시간제 하트

    EquipItem,              // 3 : 장비 아이템
    UsableItem,             // 4 : 사용 아이템
    ContinueItem,           // 5 : 이어하기 아이템 (실패 후 3스텝 추가 보드 2개 올클 등)

    LevelSkip,              // 6 : 레벨 스킵 아이템

    Buff,                   // 7 : 버프

    PackageSet,             // 8 : 패키지(하트, 루비, 아이템 조합 상품)
}

/**
 * u2lGwLitmusClientLib에서 사용되는 이벤트 서브 타입
 *
 * 광고로비에서 노출하고자 하는 이벤트 서브타입 및 A/B테스트에서 사용
 */
internal enum OvenEventSubType
{
    DISCOUNT = 1,
    RATE,
}

/**
 * 낮은 빈도로 호출되지만, 게임상에서 플레이어가 무언가 긍적적인 일을 해서
 * 노티를 보냈을때 쓰이는 노티피케이션의 종류 입니다.
 * 특정 노티피케이션 종류는 게임상 긍적적인 노티를 광고에 전파할때 쓰기
 * 때문에 임의로 옮기면 안됩니다.
 */
public enum Notification
{
  /// <summary>
  /// Values are explicit, so moving members does not change their codes.
  /// </summary>
  None = 0,    // 이것은 None.
  MissionClear = 1,  // 게임 미션 클리어 - 무슨 행위였더라..
  MissionFail = 2,  // 게임 미션 실패시 중 캔디 던지기 행위에서 딜레이 후 발생
  PartyTime = 3,  // 이벤트 시작시 - 플레쉬카드 밖에서는 생기지 않아요. 플레쉬카드에서 그 효과를 확장시킬때 응용하기
  Purchase_Continue_by_turn = 4,
  Purchase_Continue_by_bomb = 5,
  Purchase_Continue_by_bomb_and_turn = 6,
}

/**
 * 장비
 *
 * 회오리, 동전, 하이퍼, 폭탄, 폭탄회오리, 변신, 미스테리, 바람, 미니컵케잌, 쭉파이, 확장컵케잌(2*3, 3*2, 3*3)
 * 현재 사용하지 않습니다.
 */
public enum Equipment
{
  None = -1,
  Turn = 0,     // 회오리 장비
  Coin,       // 동전
  Hyper,       // 하이퍼
  Bomb,       // 폭탄
  BombTurn,     // 폭탄 회오리
  Chameleon,     // 변신 장비
  Mistery,     // 미스테리 장비
  Baram,       // 바람 장비
  CupCake1,     // 1*1 컵케잌 장비
  CupCake2,     // 2*1 쭉파이 장비
  CupCake3,     // 3*3 확장 컵케익 장비
  Gift
}

/**
 * 엔트런스 카테고리
 */
public enum EntranceCategory
{
  None = -1,
  Normal = 0,      // 일반,
  WormHole,       // 웜홀,
  Bomb       // 폭탄
}

/**
 * 엑시트 카테고리
 */
public enum ExitCategory
{
  None = -1,
  CupCake,       // 컵케익
  WormHole,       // 웜홀
}

/**
 * 장애물 카테고리
 */
public enum FixtureCategory
{
  None = 0,
  NormalPak,     // 일반 팩
  RainbowPak,     // 레인보우 팩
  Chain,       // 체인
  Stone,       // 돌
  Honey,       // 잼
  HoneyBee,     // 소라게
  HoneyPot,     // 꿀파리
  Egg,       // 알
  Boss,       // 보스

  Shild,       // 실드
  Armor,       // 아머
  DamagePoint,   // 데메지 포인트
  ChainLock,     // 체인고정
  BigChain,     // 큰 체인

  SnowFlake,
  Firefly,
  FireflyLight,

  BigHammer,
  ChainMan,
  Gatpa           //갓파
}

public enum ClippingState
{
    None = 0,
    Clipping = 1,
    Hiding = 2,
}

/**
 * 바닥 정보
 */
public enum BaseHoldState
{
  // The plain cell is 0 under both names, as the cell code uses them, so a "(state & filter) != None"
  // test reads only the filter's bits.
  None = 0,
  Normal = 0,
  /// <summary>
  /// Bits 0–7 are entrance kinds, masked by EntranceFilter (0xff). Bits 8–11 are exit kinds, masked
  /// by ExitFilter (0x0f00). Higher bits are independent cell flags.
  /// </summary>
  Entrance = 1 << 0,
  BombEntrance = 1 << 1,
  WormholeEntrance = 1 << 2,
  BaramEntrance = 1 << 3,
  MisteryEntrance = 1 << 4,
  ChameleonEntrance = 1 << 5,
  EntranceFilter = 0xff,
  Exit = 1 << 8,
  CakeExit = 1 << 9,
  WormholeExit = 1 << 10,
  ExitFilter = 0x0f00,
  Fixture = 1 << 12,
  Passage = 1 << 13,
  MagicPot = 1 << 14,
  Empty = 1 << 15,
  NotUsed = 1 << 16,

  /// <summary>
  /// Combined values pair one entrance bit with one exit bit. For example, CombEC is 0x0001 |
  /// 0x0200, which is 0x0201.
  /// </summary>
  CombEC = Entrance | CakeExit,
  CombEW = Entrance | WormholeExit,
  CombBC = BombEntrance | CakeExit,
  CombBW = BombEntrance | WormholeExit,
  CombWC = WormholeEntrance | CakeExit,
  CombWW = WormholeEntrance | WormholeExit,
  CombRC = BaramEntrance | CakeExit,
  CombRW = BaramEntrance | WormholeExit,
  CombMC = MisteryEntrance | CakeExit,
  CombMW = MisteryEntrance | WormholeExit,
  CombCC = ChameleonEntrance | CakeExit,
  CombCW = ChameleonEntrance | WormholeExit,
}

/**
 * 바닥 벽 방향
 */
public enum BaseHoldWall
{
  /// <summary>
  /// S and N use the low nibble, and the diagonal walls use the high nibble, so directions can be
  /// OR-ed together.
  /// </summary>
  None = 0x00,
  S = 0x01,
  N = 0x02,

  ES = 0x10,
  EN = 0x20,
  WS = 0x40,
  WN = 0x80,
}

/**
 * 바닥 도로 방향
 */
public enum RoadCategory
{
  NONE = 0,
  /// <summary>
  /// High nibble means an incoming direction, low nibble an outgoing one. For example, EIWO =
  /// EAST_IN 0x10 | WEST_OUT 0x02 = 0x12.
  /// </summary>
  EAST_IN = 0x10,
  WEST_IN = 0x20,
  SOUTH_IN = 0x40,
  NORTH_IN = 0x80,
  EAST_OUT = 0x01,
  WEST_OUT = 0x02,
  SOUTH_OUT = 0x04,
  NORTH_OUT = 0x08,
  /// <summary>
  /// START and END are aliases that share values with EAST_OUT (0x01) and WEST_IN (0x20). Switches
  /// over this enum cannot tell them apart.
  /// </summary>
  START = 0x01,
  END = 0x20,
  EIWO = 0x12,
  EINO = 0x18,
  EISO = 0x14,
  WIEO = 0x21,
  WINO = 0x28,
  WISO = 0x24,
  SINO = 0x48,
  SIWO = 0x42,
  SIEO = 0x41,
  NISO = 0x84,
  NIWO = 0x82,
  NIEO = 0x81,
  DIRECTION = 0x0F,	// mask of the OUT bits
};

/**
 * LPDirection
 * LittlePlanet Direction, LittlePlanet 에서 공용으로 사용하기 위한 Direction 값 입니다.
 * None으로 초기화 하지 않았으며, -1 오류 체크용입니다.
 */
public enum LPDirection
{
  /// <summary>
  /// The -1 None member is an error sentinel. Real directions take 0 through 5 by position.
  /// </summary>
  None = -1,
  North,
  NorthWest,
  NorthEast,
  SouthWest,
  SouthEast,
  South
}

/**
 * 젤리의 상태
 */
public enum JewelState
{
  None = -1,
  Land,     // 정지
  Fall,     // 수직
  Slide,     // 수평

  Bounce,
}

/**
 * 움직임 정의
 */
public enum Movement
{
  None = 0,
  /// <summary>
  /// Single-bit flags, so one value can carry several kinds of movement at once.
  /// </summary>
  Falling = 1 << 0,
  Sliding = 1 << 1,
  Swapping = 1 << 2,
  HoleIn = 1 << 3,
  HoleOut = 1 << 4,
}

/**
 * 재료모으기 상태
 */
public enum IngredientState
{
  None = 0,
  Deco,
  Level,
  Board,
  Road,
  Intro,
  Ani,
  Sprite,
  Balloon,
  Gate,
  Bonus,
  BG
}

/**
 * 로딩 상태
 */
public enum LOADING_STATE
{
  NONE = 0,
  VERIFYING,              // 인증
  CONNECTSERVER,          // 서버 연결
  DOWNLOAD,               // 다운로드
  LOADINGDATA             // 로딩 단계
}

/**
 * 콤보
 */
public enum Combo
{
  Yummy = 0,
  Sweet,
  Fantastic,
  Sugar,
  Chocolete,
  Nice,
  Good,
  Great,
  Excellent,
  Awesome,
  NoBlock,
}

/**
 * 언어
 */
public enum LPLanguage
{
  None = -1,
  Japanese = 0,
  English = 1,
  Chinese = 2,
  Thai = 3,
  Korean = 4,
}

/**
 * 미니몬 오븐
 */
public enum MagicPotCategory
{
  Flower = 0,
  Rainbow = 1,
  Vrt = 2,
  Asc = 3,
  Dsc = 4,
  Random = 5,
}

[FlagsAttribute]
public enum HyperCategory
{
  Normal = 0,
  /// <summary>
  /// Bits 0x0100 and 0x0200 mark four and five matches. The low bits pick the shape. 0x1000, 0x2000
  /// and 0x4000 are mode bits.
  /// </summary>
  Four = 0x0100,
  FourAsc = 0x0101,
  FourDsc = 0x0102,
  FourDia = 0x0103,
  FourVrt = 0x0104,
  Five = 0x0200,
  L = 0x0208,
  T = 0x0210,
  X = 0x0220,
  I = 0x0040,

  // comb
  CombFF = 0x2100,
  /// <summary>
  /// Comb values are Comb (0x2000) OR-ed with both shapes. For example, CombFL = 0x2000 | 0x0100 |
  /// 0x0200 | 0x0008 = 0x2308.
  /// </summary>
  CombFL = 0x2308,
  CombFT = 0x2310,
  CombFX = 0x2320,
  CombFI = 0x2140,
  CombLL = 0x2208,
  CombLT = 0x2218,
  CombLX = 0x2228,
  CombLI = 0x2248,
  CombTT = 0x2210,
  CombTX = 0x2230,
  CombTI = 0x2250,
  CombXX = 0x2220,
  CombXI = 0x2260,
  CombII = 0x2040,

  AllRandom = 0x1000,
  Comb = 0x2000,
  MagicWand = 0x4000,
}

/**
 * KnownHowBoxCategory
 *    트리거 아이템
 */
public enum BombTurnJewelCategory
{
  None = -1,
  Ratio = 0,
  Turn = 1,
}

/**
 * CollectCategory
 *    수집 팝업의 아이콘을 선택하는 category
 */
public enum CollectCategory
{
  None = -1,
  JCollect01 = 0,  // 슈가클래시
  JCollect02 = 1,  // 로즈피치 브라브
  JCollect03 = 2,  // 허니몬

  MAX = 3,
}

/**
 * CupCakeCategory
 *
 * 컵케익에서 사용 되는 compoent enum
 * Pop2에 사용되지 않음
 */
public enum CupCakeCategory
{
  None = -1,
  Ratio = 0,
  Turn = 1,
}

/**
 *  CoinJewelCategory
 * 코인 젤리에
 * 사용 되는 carrefurComponent type enum
 */
public enum CoinJewelCategory
{
  None = -1,
  Ratio = 0,
  Turn = 1,
}

/* *
 * data config enums
 * */

/**
 * BossCategory
 * 보삭 카테고리 enum
 */
public enum BossCategory
{
  None = -1,
  Oni = 0,
  Sally = 1,    // 새리
  Brown = 2,    // 브라운
  Edward = 3,    // 에드워드
  Moon = 4,
  Cony = 5,
  Star = 6,
  Ninja = 7,
}

/**
 * Category
 * 색상 enum
 * yellow
 * brown
 * green
 * blue
 * white(esc)
 * pink
 * red
 */
public enum Category
{
  None = -1,
  Yellow = 0,
  Brown = 1,
  Green = 2,
  Blue = 3,
  White = 4,    // esc
  Pink = 5,
  Red = 6,
  /// <summary>
  /// MAX (7) counts the real colours 0–6. Random (8) lies past MAX, so a loop up to MAX never
  /// yields it.
  /// </summary>
  MAX = 7,
  Random = 8,
}

internal enum ChainDirection
{
    NONE = 0,
    /// <summary>
    /// Single-bit flags for chain links. The six directions use bits 0x01 through 0x20.
    /// </summary>
    TOP = 0x01,
    BOTTOM = 0x02,

    LEFT_TOP = 0x04,
    RIGHT_TOP = 0x08,
    LEFT_BOTTOM = 0x10,
    RIGHT_BOTTOM = 0x20,
}

public enum FingerAnimState
{
  None = -1,
  UpToDown = 0,
  DownToUp = 1,
  LeftDown = 2,
  LeftUp = 3,
  RightUp = 4,
  RightDown = 5,
  Holding = 6,
};

// XML 설정파일에서 사용 + 스테이지 데이터 파일에서 사용
public enum GameMode
{
  None = 0,
  Normal = 1,
  Bonus = 2,
  Event = 3,
  Treasure = 4,
  MAX = 5
}

// 관리자 공지 종류
// 서버랑 맞춰야 함
internal enum NoticeType
{
  CHAPTER_INFO = 0,
  LINK_ONLY = 1,
  NOTICE_ONLY = 2,
  NOTICE_AND_LINK = 3,
  NOTICE_AND_BUTTON = 4,
}

/*==============================================================*/
/* C2S2                                                         */
/*==============================================================*/

/**
 * 팝업 관련 에러코드
 */
internal enum TALRIREX_ERROR_CODE
{
    ERR_SUCCESS = 0,                // 성공
    ERR_FAILED = -1,                // 실패

    // 인터넷 연결, C2S2 내부 서버 실패에 대한 에러코드
    ANS_COMMON_ERROR = 10000,       // 인터넷 연결 실패 또는 타임아웃
    ERR_MESSAGE_LOAD_FAILED,        // XML 데이터 로딩 실패
    ERR_MESSAGE_NOT_FOUND,          // XML 데이터 없음
    ERR_INVALID_USERNO,             // 비정상적인 유저넘버 값
    ERR_CANNOT_FIND_USER,           // SNS 친구 중에서 유저를 찾을 수 없음


    // 정상적으로 서버와 통신했으나, 비지니스 로직 상의 에러
    ANS_ERROR = 20000,
    /// <summary>
    /// Codes here follow by position from ANS_ERROR (20000), so ERR_FREEHEART_IS_ALREADY_FULL is
    /// 20001. Inserting a member shifts every later code.
    /// </summary>
    ERR_FREEHEART_IS_ALREADY_FULL,		// 이미 무료하트가 최대
    ERR_NOT_HEART_RESOTRETIME,			// 무료하트의 시간이 회복되지 않았음
    ERR_LINE_SYNC_CALL_FAILED,			// SyncReqeustAPI 호출 오류
    ERR_LINE_ASYNC_CALL_FAILED,			// AsyncRequestAPI 호출 오류
    ERR_USE_ITEM_FAILED,				// 아이템 사용 실패
    ERR_EXCEED_MAX_HEARTCOUNT,			// 최대 하트 개수를 초과
    ERR_EXCEED_MAX_RUBY,				// 최대 루비 개수를 초과
    ERR_EXCEED_MAX_COIN,				// 최대 coin 개수를 초과
    ERR_EXCEED_DAILY_GAIN_COIN,			// 하루 최대 획득 가능한 코인 개수를 초과
    ERR_EXCEED_DAILY_COIN_INVITE,		// 하루 최대 초대해서 얻을 수 있는 코인 개수를 초과
    ERR_EXCEED_DAILY_COIN_SEND_ITEM,	// 하루 최대 아이템 선물로 받을 수 있는 코인 개수를 초과
    ERR_EXCEED_DAILY_COIN_SEND_HEART,	// 하루 최대 하트 선물로 받을 수 있는 코인 개수를 초과
    ERR_EXCEED_MAX_INVITE_FRIEND,		// 최대로 초대할 수 있는 친구 수를 초과
    ERR_IS_ALREADY_ITEM_PRESENT,		// 이미 아이템을 선물했음
    ERR_IS_ALREADY_HEART_PRESENT,		// 이미 하트를 보냄
    ERR_IS_ALREADY_INVITE_FRIEND,		// 이미 초대한 친구
    ERR_EXCEED_MAX_ITEM,				// 최대 아이템 개수를 초과
    ERR_NOT_ENOUGH_RUBY,				// 루비가 부족
    ERR_NOT_ENOUGH_HEART,				// 하트가 부족
    ERR_NOT_ENOUGH_COIN,				// 코인이 부족
    ERR_NOT_ENOUGH_ITEM,				// 아이템이 부족
    ERR_INVALID_GOODSNO,				// 잘못된 GOODSNO (GAMEGOODSCODE 와 GAMESESSIONKEY 변경됨)
    ERR_INVALID_HEARTGOODSCODE,			// 잘못된 하트 상품 코드
    ERR_INVALID_CASHGOODSCODE,			// 잘못된 루비 상품 코드
    ERR_INVALID_GAMEGOODSCODE,			// 잘못된 게임 상품 코드
    ERR_INVALID_RAREGOODSCODE,			// 잘못된 레어 상품 코드
    ERR_INVALID_ITEMTYPE,				// 잘못된 아이템 타입
    ERR_NOT_ENOUGH_ITEM_LEVEL,			// 아이템 구매를 위한 레벨이 되지 않음
    ERR_UPDATE_SCORE_FAILED,			// 스코어 업데이트 실패
    ERR_INVALID_MAIL_ID,				// 잘못된 메일 아이디
    ERR_INVALID_MAIL_TYPE,				// 잘못된 메일 타입
    ERR_EXCEED_GIVEHEART_COUNT,			// 하트를 줄 수 있는 개수를 초과
    ERR_CANNOT_GIVEHEART,				// 하트를 줄 수 없음 ex) HeartType이 1번만 가능한 것에 이미 보낸 경우,
    ERR_EXCEED_REQHEART_COUNT,			// 하트를 받을 수 있는 개수를 초과
    ERR_CANNOT_REQHEART,				// 하트를 받을 수 없음 (ex. non-sns 친구, 이미 요청하여 아직 받지 못했음)
    ERR_EXCEED_INVITE_COUNT,			// 초대하기 보상횟수를 초과함
    ERR_INVITE_INVITE,					// invite 초대에 실패함, 본인은 초대불가
    ERR_INVALID_FRIENDTYPE,				// 잘못된 친구 타입
    ERR_IS_ALREADY_REWARDED,			// 이미 보상을 받았음
    ERR_COUPON_IS_ALREADY_USED,			// 이미 사용된 쿠폰번호
    ERR_COUPON_IS_EXPIRED,				// 쿠폰 사용 가능기간이 지났음
    ERR_COUPON_NUMBER_IS_INVALID,		// 쿠폰 번호가 잘못됨
    ERR_COUPON_INVALID_COUNTRY,			// 유저의 국가 코드와 쿠폰의 국가 코드가 다름
    ERR_LINE_VERIFY_INVALIDTOKEN,		// 인증이 유효하지 않음. 유저 DB 초기화/재가입 SEQ Step 2 필요
    ERR_IS_ALREADY_RECEIVED_PACKET,		// 사용할 수 없는 이벤트
    ERR_INVALID_EVENT_KEY,                              // 클라이언트에서 보낸 이벤트 키가 잘못됨
    ERR_IS_ALREADY_PURCHASED,			// 이미 구매한 상품
    ERR_ALREADY_TIMEBASE_HEART_APPLIED,	// 이미 시간제 무료하트가 적용됨
    ERR_IS_ALREADY_EXPIRED_EVENT,		// 이미 종료됐던 이벤트
    ERR_SALLY_PACKAGE_EXPIRED,			// 기간제 일러스트 패키지 종료됨
    ERR_SALLY_LEONARD_PACKAGE_ALREADY_PURCHASED, // 왕자 일러스트 패키지를 구매함.
    ERR_NOT_EVENT_REWARD_PERIOD,		// 이벤트 보상기간이 아님
    ERR_NOT_EVENT_REWARD_RECIPIENT,		// 이벤트 보상 대상이 아님
    ERR_ALREADY_MOVE_BUFF_APPLIED,		// 이미 스탭보상 버프가 적용됨
    ERR_INVALID_FRIEND,			        // micro api 비밀번호가 일치하지 않음.
    ERR_INFINITE_HEART_EVENT_ACTIVE,	// 유한 하트 획득 액션이 무한 기간이벤트에 의해 블록됨.

    ERR_MINIMON_NOT_FOUND,          // 미니몬 번호가 없음
    ERR_MINIMON_PROD_SKILL_NOT_COMPLETE,    // 재료생산스킬 완성 안됨
    ERR_MINIMON_HAS_NOT_PROD_SKILL, // 재료생산 스킬이 없는 경우
    ERR_UNKNOWN_REWARD,                     // 보상 타입이 다름

    ERR_ALREADY_OPEN_CHAPTER,     // POP2 - 해금샌드 및 왕자일러스트 이미 열렸음
    
    // 미니몬 관련한 에러 코드
    ERR_MINIMON_RUBY_DISCOUNT_FAIL,         // 미니몬 루비 판매 최대 제한 초과 - 더이상 미니몬이 루비 판매 못함
    ERR_MINIMON_COIN_DISCOUNT_FAIL,         // 미니몬 코인 판매 최대 제한 초과 - 더이상 미니몬이 코인 판매 못함
    ERR_MINIMON_RUBY_DOUBLECHANCE_FAIL,     // 미니몬 루비 2배 보상 최대 제한 초과
    ERR_MINIMON_COIN_DOUBLECHANCE_FAIL,     // 미니몬 코인 2배 보상 최대 제한 초과
    ERR_MINIMON_COUPON_NOT_FOUND,           // 미니몬 쿠폰을 찾지 못함 - 유저가 쿠폰 번호 확인 바람

    // 재료모으기 이벤트
    ERR_COLLECT_EVENT_GROUPID_INVALID,      // 유효하지 않은 GroupId
    ERR_COLLECT_EVENT_GROUPID_INCOMPLETE,   // GroupId의 Complete 조건 실패
    ERR_COLLECT_EVENT_GROUPID_ALREADY_RECIEVED, // 이미 그룹 보상을 지급함

    ERR_GUEST_USER_NOT_ALLOW, // 비 로그인 유저는 진행할 수 없슴

    ERR_NEXT_EVOLUTION_STEP_NOT_EXISTS,          // 다음 진화 단계가 없음.
    ERR_MINIMON_EVOLUTION_INGR_INSUFFICENT,      // 미니몬 진화재료가 부족.
    ERR_ALREADY_REWARDED,                        // 이미 보상을 받음.

    // 트레져 아일랜드
    ERR_TREASURE_ISLAND_JOINED_ALREADY,            // 이미 트레져 아일랜드에 참여 했습니다.
    ERR_TREASURE_ISLAND_MEMBER_FULL,               // 트레져 아일랜드 최대 인원 초과 했습니다.
    ERR_TREASURE_ISLAND_NOT_FOUND,                 // 트레져 아일랜드를 찾지 못했습니다.
    ERR_TREASURE_ISLAND_ALREDY_END,                // 트레져 아일랜드가 이미 끝났습니다.

    // 트레져 아이랜드 Gold
    ERR_EXCEED_MAX_TREASURE_COIN,                       // 보물섬 골드 보유 최대량 초과
    ERR_NOT_ENOUGH_TREASURE_COIN,                       // 보물섬 골드 부족

    ERR_REDLIST_IS_ALREADY_CLOSED,
    ERR_EMPTY_RUBY_ITEM,
    ERR_SLINGSHOT_GET_RETRY,
    ERR_COLLECT_EVENT_REWARD_PIECE_NOT_ENOUGH,
}



/**
 * 레벨 작전중 중도 이탈할 때 사용하는 지표
 */
internal enum LevelAbandonReason
{
    RETRY = 1,
    ABANDON = 2,
}

/**
 * 레벨 클리어 보상 타입
 */
internal enum LevelClearRewardType
{
    LEVEL = 1,
    CHATER_ONE_CLEAR_REWARD
}

/**
 * 랭킹 타입
 */
internal enum RankingType
{
    RT_LEVEL = 1,
    RT_MEDAL
}

/**
 * 공유 메시지 타입
 */
internal enum ShareMsgType
{
    SMT_LEVEL_RANKING = 1,
    SMT_SOCRE_RANKING
}

/**
 * 출석부 도장 타입
 */
public enum STAMP_TYPE
{
  PAST = 1,
  TODAY,
  FUTURE
}

/**
 * 설정 화면 상태
 */
public enum SettingState
{
  Main = 0,
  Language
}
