/*
 * Callback contract for logon outcomes on a LogonClientConnection; six methods take only the
 * sender, while IdReceived also carries the YourIdData.
 */
namespace FrameWork.SSubFrmwrk {
    public interface ILogonListener {
        void OnInvalidPassword(LogonClientConnection _sender);
        void OnAlreadyLoggedOn(LogonClientConnection _sender);
        void OnAccountLockout(LogonClientConnection _sender);
        void OnGuidDisabled(LogonClientConnection _sender);
        void OnIdTimeout(LogonClientConnection _sender);
        void IdReceived(LogonClientConnection _sender, YourIdData _yid);
        void OnUnreachable(LogonClientConnection _sender);
    }
}
