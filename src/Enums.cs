using UnityEngine;

/*
 * Enum 및 클래스 정의
 * 타입을 추가/수정해야 할때 이곳에서 수정
 * Comment - 
 *		ItemType 등 Enum의 타입값은 서버에 영향을 주는 것이기 때문에 임의로 변경하면 안됨
 */

//이벤트 분류
//ItemEventMgr에서 사용
internal enum ItemEventSubType
{
    /// <summary>
    /// These values are sent to the server. Changing or reordering them changes what the server
    /// receives.
    /// </summary>
    BONUS = 1,
    DISCOUNT
}
//lep의 ItemEventMgr::INGAME_BONUS_ITEM_EVT_NAME 과 일치
internal enum ItemUsePositionEnum
{
    BEFORE_GAME = 1,	//게임 시작 전
    IN_GAME				//게임 중
}

/**
 * PromotionPopupType 1.3 추가
 *
 * LEVEL START에서 사용하는 save data flag 인지 해당 popup 사용할 때
 * 전후의 게임 실행에서 해당 popup입ㅂ니다.
 *
 * save data flag가 아닌 경우 전체 게임 실행에서 flag로 작용함.
 */
internal enum PromotionPopupType
{
    NONE = 0,
    SALLY,    // 샐리 판촉 팝업
    LEONARD,  // 리아드 판촉 팝업
}

//LitmusNativeEventType에서 사용
//C2.DB 에 attribute값으로 체크 하기 때문에 임의로 변경 하면 안됨
internal enum LP2EventType
{
    /// <summary>
    /// Numbered by position from 1 up to EVT_JAMES_GIFT (13). The ranking and coupon events take
    /// the fixed values 50 and 60.
    /// </summary>
    EVT_CASHBACK = 1,   //캐쉬백
    EVT_ITEM,           //아이템
    EVT_OVEN,           //게임오븐
    EVT_LOGIN,          //로그인
    EVT_STORE_REVIEW,
    EVT_ATTENDANCE_STAMP, //출석부
    EVT_HEART_SALE,     //하트할인
    EVT_LEVEL_CLEAR,    //레벨 클리어 이벤트
    EVT_INVITE_FRIEND,  //초대
    EVT_WAKE_UP,        //오랜만에 접속
    EVT_GOLDEN_TIME,    //황금 시간대 이벤트
    EVT_HEART_SUBS,     //하트 서브스크립션
    EVT_JAMES_GIFT,     //제임스의 선물

    EVT_RANKING_REWARD = 50,
    EVT_COUPON = 60
}

//로그아웃시 하트 회복 및 클라이언트에 Local Duration 적용을 위해 사용
internal enum LoginEventSubType
{
    EVT_LOGIN_DAILY = 1,    //매일
    EVT_LOGIN_ONCE          //한번
}

//하트 타입(무료 및 시간제), LEP의 eHeartType과 일치
internal enum HeartType
{
    /// <summary>
    /// Values 1 and 2 must keep matching the external heart type they mirror.
    /// </summary>
    NORMAL = 1,
    TIMEBASE
}

//하트 소모 업적 처리 결과
internal enum HeartConsumeAchievementResult
{
    /// <summary>
    /// Starts at 1, so 0 is not a valid result.
    /// </summary>
    OK = 1,
    ALREADY_HEART_CHARGED,
    ON_INFINITE_HEART_EVENT
}
