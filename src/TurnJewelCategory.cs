using UnityEngine;

// 턴 카운팅 보석 분류
public enum TurnJewelCategory
{
	/// <summary>
	/// None at minus one puts Ratio at zero and Turn at one, so a default field is Ratio, not None.
	/// </summary>
	None		= -1,

	// 턴 x 랜덤 칸에 보석 출현
	Ratio,
	// 턴 x 번째 칸에 보석 출현
	Turn,
}
