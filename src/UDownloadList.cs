// Names the platform folder of the packs on the download server.
public class UDownloadList
{
	public static string targetName = "Android";
}
