// Steps of the Loading scene (LoadingProc, Loading, SocketNetwork).
public enum LOADING_STATUS
{
	INIT,
	DONE,
	PLAYERSELECT,
	END,
	NEW,
	CREATNAME,
}
