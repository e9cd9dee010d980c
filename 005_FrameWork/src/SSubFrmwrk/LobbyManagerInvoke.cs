/*
 * Turns request and reply message exchanges over a LobbyManager into IAsyncResult calls.
 * BeginInvoke queues a pending handler and may send a request. Handlers are keyed by message type,
 * or by user type when the reply is a USER message. HandleMessage then offers each incoming
 * message to the handlers in that queue. The first handler that accepts a message builds the
 * result, fires the callback and is removed, and EndInvoke reads the stored result.
 */
using System;
using System.Collections.Generic;

namespace FrameWork.SSubFrmwrk
{
	public class LobbyManagerInvoke
	{
		public LobbyManagerInvoke(LobbyManager _mgr)
		{
			this.m_mgr = _mgr;
		}

		/// <summary>
		/// The handler is queued before the request goes out, so a reply handled right after Send
		/// already finds it. For USER replies the queue is keyed by _usrRes; for any other type
		/// _usrRes is ignored.
		/// </summary>
		public IAsyncResult BeginInvoke<TIn, TInterm, TOut>(TIn _in, Func<TIn, CSocketsMessage> _funcSer, SocketsMessageType _msgRes, int _usrRes, Func<CSocketsMessage, TInterm[], bool> _funcIsMy, Func<CSocketsMessage, TInterm[], TOut> _funcDeser, AsyncCallback _cb, object _ctx = null) where TOut : class
		{
			List<LobbyManagerInvoke.IPendingHandler> list = null;
			if (_msgRes == SocketsMessageType.USER)
			{
				if (this.m_handlersByUserType.ContainsKey(_usrRes))
				{
					list = this.m_handlersByUserType[_usrRes];
				}
				else
				{
					list = new List<LobbyManagerInvoke.IPendingHandler>();
					this.m_handlersByUserType.Add(_usrRes, list);
				}
			}
			else if (this.m_handlersByType.ContainsKey(_msgRes))
			{
				list = this.m_handlersByType[_msgRes];
			}
			else
			{
				list = new List<LobbyManagerInvoke.IPendingHandler>();
				this.m_handlersByType.Add(_msgRes, list);
			}
			LobbyManagerInvoke.PendingInvoke<TIn, TInterm, TOut> pending = new LobbyManagerInvoke.PendingInvoke<TIn, TInterm, TOut>(_funcIsMy, _funcDeser);
			pending.Callback = _cb;
			// The result starts as default(TOut), which is null, so EndInvoke returns null until a
			// matching message has been handled.
			pending.Result = new TAsyncResult<TOut>(default(TOut), _ctx, null);
			list.Add(pending);
			// With no serializer, as in BeginWaitFor, nothing is sent and the call only waits for
			// a matching message.
			if (_funcSer != null)
			{
				CSocketsMessage csocketsMessage = _funcSer.Invoke(_in);
				csocketsMessage.SetIdReceiver(1);
				this.m_mgr.Send(csocketsMessage);
			}
			return pending.Result;
		}

		public IAsyncResult BeginWaitFor<TInterm, TOut>(SocketsMessageType _msgRes, int _usrRes, Func<CSocketsMessage, TInterm[], bool> _funcIsMy, Func<CSocketsMessage, TInterm[], TOut> _funcDeser, AsyncCallback _cb, object _ctx = null) where TOut : class
		{
			return this.BeginInvoke<object, TInterm, TOut>(null, null, _msgRes, _usrRes, _funcIsMy, _funcDeser, _cb, _ctx);
		}

		/// <summary>
		/// At most one handler consumes each message. It is the first one in registration order
		/// whose filter accepts the message. For example, a USER message whose GetUserType is 7 is
		/// offered only to handlers registered with _usrRes 7. Queues stay in the dictionaries even
		/// when they are empty.
		/// </summary>
		public bool HandleMessage(CSocketsMessage _msg)
		{
			SocketsMessageType socketsMessageType = (SocketsMessageType)_msg.GetSType();
			List<LobbyManagerInvoke.IPendingHandler> list = null;
			if (socketsMessageType == SocketsMessageType.USER)
			{
				int userType = _msg.GetUserType();
				this.m_handlersByUserType.TryGetValue(userType, out list);
			}
			else
			{
				this.m_handlersByType.TryGetValue(socketsMessageType, out list);
			}
			if (list == null)
			{
				return false;
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].TryHandle(_msg))
				{
					list.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The cast throws InvalidCastException if _ar did not come from a call with the same TOut.
		/// </summary>
		public TOut EndInvoke<TOut>(IAsyncResult _ar) where TOut : class
		{
			return ((TAsyncResult<TOut>)_ar).Result;
		}

		private readonly LobbyManager m_mgr;

		private readonly Dictionary<SocketsMessageType, List<LobbyManagerInvoke.IPendingHandler>> m_handlersByType = new Dictionary<SocketsMessageType, List<LobbyManagerInvoke.IPendingHandler>>();

		private readonly Dictionary<int, List<LobbyManagerInvoke.IPendingHandler>> m_handlersByUserType = new Dictionary<int, List<LobbyManagerInvoke.IPendingHandler>>();

		/// <summary>
		/// One pending request: the filter decides whether a message answers it, and the
		/// deserializer then builds the result that the callback receives.
		/// </summary>
		private class PendingInvoke<TIn, TInterm, TOut> : TImplContext<TOut>, LobbyManagerInvoke.IPendingHandler where TOut : class
		{
			public PendingInvoke(Func<CSocketsMessage, TInterm[], bool> _funcIsMy, Func<CSocketsMessage, TInterm[], TOut> _funcDeser)
			{
				this.m_funcIsMy = _funcIsMy;
				this.m_funcDeser = _funcDeser;
			}

			public bool TryHandle(CSocketsMessage _msg)
			{
				if (!this.m_funcIsMy(_msg, LobbyManagerInvoke.PendingInvoke<TIn, TInterm, TOut>.s_interm))
				{
					return false;
				}
				TOut t = this.m_funcDeser(_msg, LobbyManagerInvoke.PendingInvoke<TIn, TInterm, TOut>.s_interm);
				// The slot is reset so the shared array does not keep the last intermediate value
				// alive.
				LobbyManagerInvoke.PendingInvoke<TIn, TInterm, TOut>.s_interm[0] = default(TInterm);
				base.Result.Result = t;
				base.Callback(base.Result);
				return true;
			}

			private readonly Func<CSocketsMessage, TInterm[], bool> m_funcIsMy;

			/// <summary>
			/// One slot shared by every instance with the same generic arguments; the filter can
			/// leave a value in it for the deserializer.
			/// </summary>
			private static readonly TInterm[] s_interm = new TInterm[1];

			private readonly Func<CSocketsMessage, TInterm[], TOut> m_funcDeser;
		}

		private interface IPendingHandler
		{
			bool TryHandle(CSocketsMessage _msg);
		}
	}
}
