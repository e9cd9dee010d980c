/*
 * Feeds a game's chat thread into a list, with separate row types for local and remote messages.
 * The adapter redraws on every change the thread reports. Avatars come from the app's picture
 * cache: on a miss, the row shows a placeholder and starts an asynchronous fetch, and the loaded
 * picture is cached before the list redraws. Destroy unhooks the adapter from the thread.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using Android.Media;
using Java.IO;
using Android.Speech.Tts;

using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;

namespace PlayChess
{
  public class ChatAdapter : BaseAdapterExt<CBChatStreamData>
  {
    private readonly IChatThread m_chatThread;

    public ChatAdapter(Context _ctx,IChatThread _chatThread):base(_ctx)
    {
      m_chatThread = _chatThread;
      m_chatThread.OnChange += HandleChange;
    }

    private void HandleChange(Object _sender , EventArgs _args)
    {
      NotifyDataSetChanged();
    }

    public override int Count
    {
      get {return m_chatThread.Count;}
    }

    public override CBChatStreamData this[int _pos]
    {
      get { return m_chatThread[_pos]; }
    }

    /// <summary>
    /// Rows are identified by position only.
    /// </summary>
    public override Int64 GetItemId(int _pos)
    {
      return _pos;
    }

    private const int VIEW_TYPE_REMOTE = 0;
    private const int VIEW_TYPE_LOCAL = 1;

    /// <summary>
    /// Two view types keep recycling apart. A local row never receives a reused remote view, which
    /// was built with the other layout.
    /// </summary>
    public override int ViewTypeCount
    {
      get { return 2; }
    }

    public override int GetItemViewType(int _pos)
    {
      return m_chatThread.IsLocalReply(_pos) ? VIEW_TYPE_LOCAL : VIEW_TYPE_REMOTE;
    }

    public override View GetView(int _pos, View _viwReuse, ViewGroup _viwParent)
    {
      Boolean bLocal = m_chatThread.IsLocalReply(_pos);

      if (_viwReuse == null)
      {
        _viwReuse = new ChatItemView(bLocal, m_ctx);
      }
      ChatItemView itmView = (ChatItemView)_viwReuse;
      CBChatStreamData chatData = itmView.ChatData = this[_pos];
      // The sender's name is the cache key.
      Android.Graphics.Bitmap bmp = ((PlayChessApp)m_ctx.ApplicationContext).UPicCache.GetUPic(chatData.SenderName);
      if (bmp == null)
      {
        // Pretify with no data yields the placeholder picture. The fetch then fills the cache, and
        // OnPictureLoaded redraws.
        bmp = UpicPretify.Pretify(m_ctx, null);
        RequestPicture(chatData.SenderName);
      }
      itmView.SetUPic(bmp);
      return _viwReuse;

    }
    private void RequestPicture(String _userName)
    {
      PlayChessApp app = ((PlayChessApp)m_ctx.ApplicationContext);
      ChessLobbyManager lm = app.LobbyManager;
      lm.BeginGetPicture(_userName, OnPictureLoaded, _userName);
    }

    /// <summary>
    /// The user name travels as the async state. The decoded picture is stored under it, and the
    /// redraw lets GetView find the picture in the cache.
    /// </summary>
    private void OnPictureLoaded(IAsyncResult _result)
    {
      String userName = (String)_result.AsyncState;
      PlayChessApp app = (PlayChessApp)m_ctx.ApplicationContext;
      ChessLobbyManager lm = app.LobbyManager;
      var cchUPic = app.UPicCache;

      Byte[] buff = lm.EndGetPicture(_result);
      Bitmap bmp = UpicPretify.Pretify(m_ctx, buff);

      cchUPic.PutUPic(userName, bmp);

      NotifyDataSetChanged();
    }
    public void Destroy()
    {
      m_chatThread.OnChange -= HandleChange;
    }
  }
}
