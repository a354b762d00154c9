// Text fields of a chart as ReadTempoFile reads them, before they are converted into GameData.
public class GameRead
{
	public static string Singer;
	public static string SongName;
	public static string Difficult;
	public static string SongScene;
	public static string Songtempo;
	public static string SongSpeed;
	public static string AnimaSpeed;
	public static string SongData;
	public static string AnimaData;
}
