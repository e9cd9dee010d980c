/*
 * A single chat row. It inflates the layout for local or remote messages by resource name into
 * itself, then binds the name, message and picture fields by their view ids. Setting ChatData
 * refreshes the text, with emoji turned into spans.
 */
using System;

using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using VellaZa.MonoDroid;
using FrameWork;
using FrameWork.Local;
using Android.Preferences;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using VellaZa.MonoDroid.Utils;
using Android.OS;

namespace PlayChess
{
  public class ChatItemView : Android.Widget.FrameLayout
  {
    [View("CHAT_UID")]
    TextView m_userName;
    [View("CHAT_MSG")]
    TextView m_message;
    [View("CHAT_PIC")]
    ImageView m_picture;

    CBChatStreamData m_chatData;

    public ChatItemView(Boolean _bLocal, Context _ctx) : base(_ctx)
    {
      Init(_bLocal);
    }
    private void Init(Boolean _bLocal)
    {
      // Local rows use the ChatIn layout and remote rows use ChatOut, both looked up by name.
      String rsrcName = _bLocal ? "ChatIn" : "ChatOut";
      using (LayoutInflater li = Context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>())
      {
        li.Inflate(Context.GetResId(rsrcName, "layout"), this, true);
      }
      // Injection must follow inflation, because the CHAT_ views exist only after it.
      Injector.Inject(this);

    }
    public CBChatStreamData ChatData
    {
      get
      {
        return m_chatData;
      }
      set
      {
        m_chatData = value;
        UpdateViews();
      }
    }

    private void UpdateViews()
    {
      Java.Lang.ICharSequence emo = CBEmo.Emoji(this.Context, m_chatData.MSG);
      m_message.SetText(emo, TextView.BufferType.Spannable);
      m_userName.Text = m_chatData.SenderName;
    }

    public void SetUPic(Bitmap _bmp)
    {
      m_picture.SetImageBitmap(_bmp);
    }
  }
}
