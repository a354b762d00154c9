// Values of SQL_PlayerInfo.LoginFunction.
public class LOGIN_FUNCTION
{
	public const int GUEST = -1; // 快速登入
}
