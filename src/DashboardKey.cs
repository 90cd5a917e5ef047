/// <summary>
/// Keys of the mission counts that Scoreboard.GetMissionInfo reads for board setup.
/// </summary>
public static class DashboardKey
{
	public const int ThiefCountA = (int)ThiefCategory.ThiefA;
	public const int ThiefCountB = (int)ThiefCategory.ThiefB;
	public const int ThiefCountC = (int)ThiefCategory.ThiefC;
	public const int ThiefCountD = (int)ThiefCategory.ThiefD;
	public const int ThiefCountE = (int)ThiefCategory.ThiefE;
	public const int ThiefCountF = (int)ThiefCategory.ThiefF;
}
