/*
 * Chat screen for one game session, found by the game id passed in its arguments. LoadData binds
 * the session's chat thread to a ChatAdapter and hooks change and incoming-message events.
 * OnDestroyView unhooks them again. When the "glc_speakopponent" preference is on, incoming
 * messages are read aloud through text-to-speech, which becomes usable only after OnInit reports
 * success.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Speech.Tts;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Preferences;

using ChessFrameWork;
using FrameWork;
using ChessFrameWork.UIControllers;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
  [CBFragmentExt(ContentViewIId = Resource.Layout.ChatPanel)]
  public class ChatFragment : CBFragmentExt, TextToSpeech.IOnInitListener, IJavaObject
  {
    public const string TAG = "ChatFragment";
    public const string PARAM_SESSION_ID = @"sess";
    IChatThread m_chatThread;
    TextToSpeech m_tts;
    bool m_ttsReady;
#pragma warning disable CS0649
    [View(Resource.Id.chatList)] 
    ListView m_chatList;
    [View(Resource.Id.chatMsg)]
    EditText m_chatMsg;
    [View(Resource.Id.chatSend)]
    ImageButton m_chatSend;
#pragma warning restore CS0649

    public ChatFragment() : base()
    {
    }
    /// <summary>
    /// Text-to-speech callback. Speaking stays off unless initialization succeeded.
    /// </summary>
    public void OnInit(OperationResult _stts)
    {
      m_ttsReady = _stts == OperationResult.Success;
    }
    /// <summary>
    /// Only the game id is stored, so the fragment can be rebuilt from its arguments.
    /// </summary>
    public static Android.Support.V4.App.Fragment Create(ILWGameSession _sess)
    {
      Bundle argm = new Bundle();
      argm.PutInt(PARAM_SESSION_ID, _sess.IdGame);

      return new ChatFragment
      {
        Arguments = argm
      };
    }
    public override void OnActivityCreated(Bundle _saved)
    {
      base.OnActivityCreated(_saved);
      // Speech is set up only on a fresh start. A fragment restored from saved state does not
      // create a new TextToSpeech.
      if (_saved == null)
      {
        InitSpeech();
      }
    }
    public override void OnDestroy()
    {
      if (m_tts != null)
        m_tts.Shutdown();
      base.OnDestroy();
    }

    public override void OnDestroyView()
    {
      m_chatThread.OnChange -= OnChatChanged;
      m_chatThread.OnIncoming -= OnIncoming;
      ((ChatAdapter)m_chatList.Adapter).Destroy();
      base.OnDestroyView();
    }
    protected override void InitControls(View _viwRoot)
    {
      base.InitControls(_viwRoot);
      m_chatSend.Click += OnSend;
      ((CBActivityExt)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
    }

    protected override void LoadData()
    {

      Bundle arg = Arguments;
      int sessIdGame = arg.GetInt(PARAM_SESSION_ID);

      LWSessionManager sessMgr = ((PlayChessApp)ChessAppInst.Current).LobbyManager.SessionManager;

      // If the session is gone, an EmptyChatThread stands in, so the adapter and event hooks still
      // have a thread.
      ILWGameSession sessWithCt = sessMgr.Sessions.FirstOrDefault((w) => w.IdGame == sessIdGame);

      m_chatThread = sessWithCt?.ChatThread ?? new EmptyChatThread();
      m_chatList.Adapter = new ChatAdapter(Activity, m_chatThread);

      m_chatThread.OnChange += OnChatChanged;
      m_chatThread.OnIncoming += OnIncoming;
    }
    /// <summary>
    /// Moves the list toward its end so the newest message is in view.
    /// </summary>
    private void OnChatChanged(Object _sender, EventArgs _args)
    {
      m_chatList.SetSelection(m_chatThread.Count);
    }
    private void OnIncoming(Object _sender, TMessageArgs<CBChatStreamData> _args)
    {
      String s = _args.Message.MSG;
      if (!String.IsNullOrEmpty(s))
      {
        if (m_ttsReady)
        {
          TextToSpeech tts = m_tts;
          if (tts == null)
            return;
          // QueueMode.Add queues each message behind any speech in progress. The utterance id is
          // the text's hash.
          tts.Speak(s, QueueMode.Add, null, s.GetHashCode().ToString());
        }
      }
    }
    private void InitSpeech()
    {
      bool bSpeak = PreferenceManager.GetDefaultSharedPreferences(Activity).GetBoolean("glc_speakopponent",false);
      if (bSpeak)
      {
        // Initialize TTS, this call is asynchronous.
        m_tts = new TextToSpeech(Activity.ApplicationContext, this);
      }
    }

    /// <summary>
    /// Blank input is ignored. The field is cleared only after a reply has been sent.
    /// </summary>
    private void OnSend(Object _sender, EventArgs _args)
    {
      String sTxt = m_chatMsg.Text;
      if (!String.IsNullOrEmpty(sTxt))
      {
        m_chatThread.Reply(sTxt);
        m_chatMsg.Text = "";
      }
    }
  }
}
