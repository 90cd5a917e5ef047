using UnityEngine;

[System.Flags]
public enum LppItem
{
    None = 0,

    // 게임 아이템
    InGameItem = 0x000000FF,
    Plus5turn = 0x00000001,
    Refresh = 0x00000002,

    // 상점 아이템
    ShopItem = 0x000FFF00,  // 상점에서 판매되는 모든 것
    Plus3Turn = 0x00000100,
    RainbowBall = 0x00000200,
    MixBall = 0x00000400,
}

/// <summary>
/// Codes for which currency or limit was exceeded; zero means no limit was hit.
/// </summary>
internal enum ExceedMoneyLimitType
{
    MLT_NONE                = 0,
    MLT_RUBY                = 1,    // 루비
    MLT_HEART               = 2,    // 하트
    MLT_GAMEITEM            = 3,    // 게임 아이템 사용
    MLT_DAILY_FRIENDCOIN    = 4,    // 일일 우정 제한코인 초과
    MLT_MAX_FRIENDCOIN      = 5,    // 우정 코인 최대치초과
}
