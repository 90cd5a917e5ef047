using UnityEngine;

/// <summary>
/// Implicit values make Turn zero and Time one, so zero-initialized fields default to a turn stage.
/// </summary>
public enum StageType
{
	// Turn - 정해진 턴 동안 클리어하는 스테이지
	Turn,
	// Time - 정해진 시간 동안 클리어하는 스테이지
	Time,
}
