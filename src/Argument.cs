// Login arguments and selections that SocketNetwork sends to the game server.
public class Argument
{
	private static Argument instance;

	public string ARG_UserNickName;
	public string ARG_UserID;
	public string ARG_UserPassword;
	public string ARG_MacAddress;
	public string ARG_DeviceID;
	public string ARG_Facebook_UserID;

	public int Sel_Game;
	public int Sel_GameNo;
	public int Sel_Area;
	public int Sel_Channel;
	public int Sel_Lobby;
	public int Sel_Desk;

	public static Argument GetInstance()
	{
		if (instance == null)
		{
			instance = new Argument();
		}
		return instance;
	}
}
