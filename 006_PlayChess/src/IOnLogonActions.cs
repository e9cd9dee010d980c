/*
 * Callbacks for account actions started from the logon screen.
 */
namespace PlayChess
{
	public interface IOnLogonActions 
	{
        void OnNewAccount(object _sender, string _strUID);
        void OnLostPWD(object _sender, string _strUID);
    }
}
