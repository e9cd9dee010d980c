/*
 * Delegate signatures: two pass the LobbyManager sender, the third uses the object-sender and
 * event-args pattern.
 */
namespace FrameWork.SSubFrmwrk {
    public delegate void LobbyEventHandler(LobbyManager _sender);
    public delegate void NewAccountResponseHandler(LobbyManager _sender, NewAccount _acc);
    public delegate void YourIdEventHandler(object sender, YourIdEventArgs e);
}
