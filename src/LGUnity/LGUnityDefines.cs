namespace LGUnity
{
    public enum LGUnityCommand : int
    {
        /// <summary>
        /// Codes are spaced by feature, with init at ten and up, login at a hundred and up, and so
        /// on, so a status can be read as belonging to its command.
        /// </summary>
        LGUNITY_LISTENER_COMMAND_INIT               = 10,
        LGUNITY_LISTENER_COMMAND_INTERNAL_CHECK     = 11,
        LGUNITY_LISTENER_COMMAND_LOGIN              = 100,
        LGUNITY_LISTENER_COMMAND_LEAD_LINE_LOGIN    = 101,
        LGUNITY_LISTENER_COMMAND_DEL_AUTH_INFO      = 102,
        LGUNITY_LISTENER_COMMAND_LITMUS             = 200,
        LGUNITY_LISTENER_COMMAND_LAN                = 300,
        LGUNITY_LISTENER_COMMAND_BILLING            = 400,
    }

    public enum LGUnityStatus
    {
        /// <summary>
        /// Success is zero and generic failure is one; codes from ten upward report specific
        /// outcomes of a command.
        /// </summary>
        LGUNITY_LISTENER_STAT_SUCCESS = 0,
        LGUNITY_LISTENER_STAT_FAILURE = 1,

        // LGUNITY_LISTENER_COMMAND_INIT
        LGUNITY_LISTENER_STAT_LOGIN_CANCEL              = 10,
        /// <summary>
        /// The ten to twenty-six range goes with the init command, as the heading above states.
        /// </summary>
        LGUNITY_LISTENER_STAT_UPDATED_LOGIN_INFO        = 11,
        LGUNITY_LISTENER_STAT_INVALID_LOGIN_STATE       = 12,

        LGUNITY_LISTENER_STAT_REFRESH_APP_INFO          = 20,
        LGUNITY_LISTENER_STAT_MAINTENANCE               = 21,
        LGUNITY_LISTENER_STAT_FORCE_UPDATE              = 22,
        LGUNITY_LISTENER_STAT_FINISH_SHOW_NOTIFICATIONS = 23,
        LGUNITY_LISTENER_STAT_UNSUPPORTED_LAN_APP_ID    = 24,
        LGUNITY_LISTENER_STAT_MOVE_TASK_TO_BACK         = 25,
        LGUNITY_LISTENER_STAT_WHITE_LIST_USER           = 26,

        // LGUNITY_LISTENER_COMMAND_INTERNAL_CHECK
        LGUNITY_LISTENER_STAT_NOT_DETECT_CHEATING       = 30,
        LGUNITY_LISTENER_STAT_DETECT_ROOTING            = 31,
        LGUNITY_LISTENER_STAT_DETECT_CHEATING           = 32,
        LGUNITY_LISTENER_STAT_USER_DISAGREE_GETTING_LOG = 33,
        LGUNITY_LISTENER_STAT_USER_AGREE_GETTING_LOG    = 34,
        LGUNITY_LISTENER_STAT_LITMUS_INIT_FAIL          = 35,

        LGUNITY_LISTENER_STAT_DETECT_APP_MODIFICATION   = 36,
        LGUNITY_LISTENER_STAT_DETECT_BLUESTACKS         = 37
    }

    public enum LGUnityError : int
    {
        /// <summary>
        /// Purchase codes are grouped by hundreds: one hundred for general errors, two hundred for
        /// reservation, three hundred for the app store and four hundred for verification. A code
        /// ending in ninety-something in a group means a network, server, authorization or
        /// unexpected response failure.
        /// </summary>
        LGUNITY_ERROR_PURCHASE_INVALID_PARAMETER                    = 101,  // 잘못된 파라메터를 입력
        LGUNITY_ERROR_PURCHASE_ALREADY_IN_PROGRESS                  = 102,  // 결제가 이미 진행중
        LGUNITY_ERROR_PURCHASE_CAN_NOT_USE_MARKET                   = 121,  // 마켓을 사용할 수 없음
        LGUNITY_ERROR_PURCHASE_NETWORK_ERROR                        = 191,  // 네트워크 연결 실패
        LGUNITY_ERROR_PURCHASE_UNKNOWN                              = 199,  // 정의되지 않은 실패

        // Product Reservation API
        LGUNITY_ERROR_PURCHASE_RESERVATION_FAIL                     = 201,  // 상품 예약 실패
        LGUNITY_ERROR_PURCHASE_RESERVATION_REFUSAL                  = 202,  // 결제 가능 금액 초과, 미성년자의 결제 중지 또는 기타 사유로 결제 불가
        LGUNITY_ERROR_PURCHASE_RESERVATION_NETWORK                  = 291,  // 네트워크 연결 실패
        LGUNITY_ERROR_PURCHASE_RESERVATION_SERVER                   = 292,  // API 서버에서 에러 응답
        LGUNITY_ERROR_PURCHASE_RESERVATION_AUTHORIZATION            = 293,  // 인증 실패 (API key가 등록되지 않았거나 해당 API를 호출할 수 없는 API key 생성하여 호출)
        LGUNITY_ERROR_PURCHASE_RESERVATION_UNEXPECTED_RESPONSE      = 299,  // 정의되지 않은 실패

        // Appstore API
        LGUNITY_ERROR_PURCHASE_APP_STORE_FAIL                       = 301,  // Appstore 결제 실패 (재시도 가능 및 게임하기를 클릭하여 결제창으로 이동 가능)
        LGUNITY_ERROR_PURCHASE_APP_STORE_CANCEL                     = 302,  // Appstore 결제 취소 (게임하기)
        LGUNITY_ERROR_PURCHASE_APP_STORE_UNEXPECTED_RESPONSE        = 399,  // 정의되지 않은 실패

        // Product Verification API
        LGUNITY_ERROR_PURCHASE_VERIFICATION_FAIL                    = 401,  // 상품 구매 완료 처리 (Verification API) 실패 (게임하기)
        LGUNITY_ERROR_PURCHASE_VERIFICATION_REFUSAL                 = 402,  // 결제 실패 또는 예약한 정보와 일치하지 않음
        LGUNITY_ERROR_PURCHASE_VERIFICATION_NETWORK                 = 491,  // 네트워크 연결 실패
        LGUNITY_ERROR_PURCHASE_VERIFICATION_SERVER                  = 492,  // API 서버에서 에러 응답
        LGUNITY_ERROR_PURCHASE_VERIFICATION_AUTHORIZATION           = 493,  // 인증 실패 (API key가 등록되지 않았거나 해당 API를 호출할 수 없는 API key 생성하여 호출)
        LGUNITY_ERROR_PURCHASE_VERIFICATION_UNEXPECTED_RESPONSE     = 499,  // 정의되지 않은 실패


        // Internal error
        LGUNITY_ERROR_INTERNAL                                      = 0x20000,  // 내부 처리 오류

        LGUNITY_ERROR_INIT                                          = 0x20010,  // SDK 초기화 실패
        LGUNITY_ERROR_INVALID_PARAM                                 = 0x20011,  // 잘못된 파라메터를 입력
        LGUNITY_ERROR_NOT_FOUND_GAME_TOKEN                          = 0x20016,  // game token을 찾지 못 함

        LGUNITY_ERROR_PREPAREPURCHASE_LITMUS                        = 0x20040,  // 상품 구매 준비(Operation/PrepareOrder) API를 이용하여 리터머스 온오프 설정 정보를 가져오는 중 오류가 발생한 경우

        LGUNITY_ERROR_PURCHASE                                      = 0x20050,  // [InApp Billing SDK for Unity] 결제 에러 발생 (자세한 에러 코드는 Listener Error_Message에 명시됨)

        /// <summary>
        /// The bare base codes ending in zero, such as LAN, litmus and login, are category heads;
        /// the codes just above them narrow down the cause.
        /// </summary>
        LGUNITY_ERROR_LAN                                           = 0x20060,
        LGUNITY_ERROR_LAN_NETWORK_FAIL                              = 0x20061,  // 네트워크 연결 실패 단순 네트워크 불안정 상태이거나 LAN 서버 내부 오류
        LGUNITY_ERROR_LAN_WHITELIST                                 = 0x20062,  // white list에 포함되지 않은 사용자

        LGUNITY_ERROR_LITMUS                                        = 0x20070,
        LGUNITY_ERROR_LITMUS_DISAGREE_GETTING_LOG                   = 0x20071,  // 사용자가 리터머스 에이전트 설치를 거부한 후 리터머스 설정을 하지 않은 경우

        LGUNITY_ERROR_LOGIN                                         = 0x20080,
        LGUNITY_ERROR_LOGIN_LITMUS                                  = 0x20081,
        LGUNITY_ERROR_LOGIN_LITMUS_DISAGREE_GETTING_LOG             = 0x20082,  // 사용자가 리터머스 에이전트 설치를 거부한 후 리터머스 설정을 하지 않은 경우

        LGUNITY_ERROR_LEAD_LINE_LOGIN                               = 0x20083,
        LGUNITY_ERROR_LEAD_LINE_LOGIN_1                             = 0x20090,  // 인증 토큰 발급을 요청하지 않은 경우
        LGUNITY_ERROR_LEAD_LINE_LOGIN_2                             = 0x20091,  // 인증 토큰 발급 요청 후 응답을 받지 못한 경우

        LGUNITY_ERROR_NELO                                          = 0x020100,

        LGUNITY_ERROR_GET_UESR_DEFAULT_DATA                         = 0x020110, // 기본적으로 제공되는 유저 데이터를 가져오는 중 오류가 발생한 경우

        LGUNITY_ERROR_EXPIRED_ACCESS_TOKEN                          = 0x020200, // access token이 만료된 경우

        /// <summary>
        /// Values 100 to 103 repeat numbers used elsewhere in this enum, 101 and 102 in the
        /// purchase group, so converting an int back to this enum cannot tell those cases apart by
        /// value.
        /// </summary>
        LGUNITY_ERROR_LINE_NOT_FOUND_ACCESS_TOKEN                   = 100,      // requestAccessToken 요청 후 받은 URL에서 Fragment에 access token이 없는 경우
        LGUNITY_ERROR_LINE_SERVER_ERROR                             = 101,      // 서버 에러로 requestAccessToken이 Fail 된 경우
        LGUNITY_ERROR_LINE_ILLEGAL_RESPONSE                         = 102,      // requestAccessToken 요청 후 받은 URL이 유효하지 않은 경우
        LGUNITY_ERROR_LINE_NOT_FOUND_URL_TYPE                       = 103,      // requestAccessToken 요청 후 받은 URL에서 URL Type이 없는 경우
        /// <summary>
        /// Minus one is the only negative code, kept for undefined server failures.
        /// </summary>
        LGUNITY_ERROR_LINE_UNKNOWN                                  = -1,       // 서버 에러 중에서 정의하지 않은 Fail 케이스
    }
}
