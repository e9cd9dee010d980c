/*
 * Callback contract for lobby outcomes such as statistics, forced logoff, id arrival and logon
 * failures; every method gets the LobbyManager sender, and three also receive the event's data.
 */
namespace FrameWork.SSubFrmwrk {
    public interface ILobbyEvents {
        void OnReceivedStatistics (LobbyManager _sender, StatisticsData _stats);
        void OnForceLogoff(LobbyManager _sender, int _nPopCount);
        void OnIdReceived(LobbyManager _sender, YourIdData _data);
        void OnInvalidPassword(LobbyManager _sender);
        void OnAlreadyLoggedOn(LobbyManager lobbyManager);
        void OnAccountLockout(LobbyManager lobbyManager);
        void OnGuidDisabled(LobbyManager lobbyManager);
        void OnReceiveIdTimeout(LobbyManager lobbyManager);
        void OnAccessDenied(LobbyManager lobbyManager);
        void OnUnreachable(LobbyManager _lobbyManager);
    }
}
