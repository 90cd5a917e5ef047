/// <summary>
/// Popup type with no members of its own; all behaviour comes from LPCommonPopup.
/// </summary>
public class FriendsOvertakingPopup : LPCommonPopup
{
}
