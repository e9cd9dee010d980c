using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace FrameWork.SSubFrmwrk
{
	/// <summary>
	/// TCP client to a server address. Create connects in the background and then calls
	/// ConnectHdl; one receive loop reads frames and hands each message to HandleMessage, and what
	/// that leaves unhandled goes out through OnMessage. A failed connect or a lost link calls
	/// OnConnectError. No encryption is applied: the key members are kept and not used.
	/// </summary>
	public class ClientSideConnection
	{
		public ClientSideConnection(string _strName, NetAddress _addr)
		{
			this.m_strName = _strName;
			this.m_netAddr = _addr;
		}

		public bool Create()
		{
			TcpClient client = new TcpClient();
			this.m_client = client;
			// The receive loop blocks for the connection's life, so it gets a thread of its own
			// rather than holding one of the pool's, which the app's callbacks need.
			Task.Factory.StartNew(() => this.Run(client), TaskCreationOptions.LongRunning);
			return true;
		}

		private void Run(TcpClient _client)
		{
			try
			{
				_client.Connect(this.m_netAddr.m_strHost, this.m_netAddr.m_nPort);
			}
			catch (SocketException ex)
			{
				this.OnConnectError(this, ex.SocketErrorCode);
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			this.m_stream = _client.GetStream();
			this.m_nLastTraffic = Environment.TickCount64;
			this.ConnectHdl(this, new ConnectArgs());
			try
			{
				CSocketsMessage aMsg;
				while ((aMsg = CSocketsMessage.ReadFrame(this.m_stream)) != null)
				{
					this.m_nLastTraffic = Environment.TickCount64;
					if (!this.HandleMessage(aMsg) && this.OnMessage != null)
					{
						this.OnMessage(this, new TMessageArgs<CSocketsMessage>(aMsg));
					}
				}
			}
			catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
			{
			}
			if (this.m_client == _client)
			{
				this.m_client = null;
				_client.Close();
				this.OnConnectError(this, SocketError.ConnectionReset);
			}
		}

		public void Disconnect()
		{
			TcpClient client = this.m_client;
			this.m_client = null;
			if (client != null)
			{
				client.Close();
			}
		}

		public bool IsConnected
		{
			get
			{
				TcpClient client = this.m_client;
				return client != null && client.Connected;
			}
		}

		public bool IsIdleForNSecs(int _nSecs)
		{
			return Environment.TickCount64 - this.m_nLastTraffic >= _nSecs * 1000L;
		}

		public void SetCodeKey(long _nKey)
		{
			this.m_nCodeKey = _nKey;
		}

		public CSocketsMessage CreateNewSocketMessage()
		{
			return new CSocketsMessage();
		}

		/// <summary>
		/// Returns true when the message was taken; GROUPDATA goes to OnGroupDataReceived.
		/// </summary>
		protected virtual bool HandleMessage(CSocketsMessage _rMsg)
		{
			if (_rMsg.GetSType() == (short)SocketsMessageType.GROUPDATA)
			{
				this.OnGroupDataReceived(_rMsg);
				return true;
			}
			return false;
		}

		public virtual void Send(CSocketsMessage _rMsg)
		{
			byte[] aFrame = _rMsg.ToFrame();
			lock (this.m_sendLock)
			{
				try
				{
					this.m_stream?.Write(aFrame, 0, aFrame.Length);
					this.m_nLastTraffic = Environment.TickCount64;
				}
				catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
				{
				}
			}
		}

		public virtual void ConnectHdl(object _sender, ConnectArgs _e)
		{
		}

		public virtual void OnGroupDataReceived(CSocketsMessage _rMsg)
		{
		}

		protected virtual void OnConnectError(object _sender, SocketError _err)
		{
		}

		public event MessageHandler OnMessage;

		public int m_nId;

		public string m_strName;

		public NetAddress m_netAddr;

		public int m_nTicks;

		public long m_nCryptKey;

		protected long m_nCodeKey;

		protected readonly long[] glNCryptKeyArr = new long[16];

		private TcpClient m_client;

		private System.IO.Stream m_stream;

		private long m_nLastTraffic;

		private readonly object m_sendLock = new object();
	}
}
