/*
 * Account creation outcomes numbered from 1, so the value zero matches no member.
 */
namespace FrameWork
{
	public enum NewAccount
	{
		WAITFORDATA = 1,
		GUIDLIMIT,
		USER_EXISTS,
		SUCCESS,
		FAILURE,
		USER_RESERVEDNAME,
		BAD_PASSWORD
	}
}
