// Index of Sound's audio sources.
public enum AUDIO_SOURCE_LIST
{
	BackGround = 0,
}
