using UnityEngine;

/// <summary>
/// Item-use popup (hammer, magic wand, magic swap, bomb trigger prefabs) with no behaviour of its own beyond LPCommonPopup.
/// </summary>
public class UsingItemPopup : LPCommonPopup
{
	
}
