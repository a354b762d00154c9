// Music numbers; a song's music is cast from its number (MainGameControl, MultiGameControl).
public enum MUSIC
{
	M_Music06 = 6,
	M_Music08 = 8,
	M_Music010 = 10,
	M_Music024 = 24,
}
