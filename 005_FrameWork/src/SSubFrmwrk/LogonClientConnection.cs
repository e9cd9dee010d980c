/*
 * Runs the client side of a logon over a ClientSideConnection. DoLogon sends the credentials, a
 * version code and a checksum, then starts a repeating id timer whose firings reach the logon
 * listener as timeouts. Replies pass through HandleMessage to handlers that notify the
 * ILogonListener. A YOURID reply stops the timer and records the id and crypt key, and Send then
 * stamps that id on outgoing messages. After LogOff, every incoming message is swallowed and the
 * timer is stopped.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using A;


namespace FrameWork.SSubFrmwrk
{
	public class LogonClientConnection : ClientSideConnection
	{
		/// <summary>
		/// Credentials and the timeout come from rAD and nTimeout. The crypt key set here is
		/// replaced in ConnectHdl and again by the YOURID reply.
		/// </summary>
		public LogonClientConnection(AuthenticationData rAD, NetAddress rAddr, int nTimeout) : base(rAD.UID, rAddr)
		{
			this.m_strPassword = rAD.PWD;
			this.m_nLoginMode = rAD.m_nMode;
			this.m_strName = rAD.UID;
			this.m_netAddr = rAddr;
			this.m_nIdTimeout = nTimeout;
			this.m_nCryptKey = 3850448929L;
		}

		/// <summary>
		/// Static, so one source serves every connection; there is no getter.
		/// </summary>
		public static IVersionCodeSource VersionCodeSource
		{
			set
			{
				LogonClientConnection.s_versionCodeSource = value;
			}
		}

		/// <summary>
		/// Uses the shared source when one is set; otherwise it returns a fixed built-in version
		/// code.
		/// </summary>
		public virtual VersionCode GetPVersionCode()
		{
			if (LogonClientConnection.s_versionCodeSource != null)
			{
				return LogonClientConnection.s_versionCodeSource.GetVersionCode();
			}
			return new VersionCode(1230, 1, 0, 0, 70);
		}

		/// <summary>
		/// The credentials in rAD replace those given to the constructor. The timer starts before
		/// sending. If CreateNewSocketMessage returns null, nothing is sent but the timer still
		/// runs, so the listener still gets a timeout.
		/// </summary>
		public void DoLogon(AuthenticationData rAD)
		{
			this.StartIdTimer(this.m_nIdTimeout);
			this.m_strName = rAD.UID;
			this.m_strPassword = rAD.PWD;
			this.m_nLoginMode = rAD.m_nMode;
			LogonData logonData = new LogonData(this.m_strName, this.m_strPassword, this.m_nLoginMode);
			logonData.m_aVersionCode = this.GetPVersionCode();
			logonData.FillCheckSum();
			CSocketsMessage csocketsMessage = base.CreateNewSocketMessage();
			if (csocketsMessage != null)
			{
				logonData.GetSocketsMessage(csocketsMessage);
				csocketsMessage.SetIdReceiver(1);
				csocketsMessage.SetIdSender(0);
				this.Send(csocketsMessage);
			}
			// Makes both the first fire and the repeat equal the timeout, so the callback repeats
			// until the timer is disposed. An id reply handled meanwhile has already stopped the timer.
			this.m_pIdTimer?.Change(TimeSpan.FromSeconds((double)this.m_nIdTimeout), TimeSpan.FromSeconds((double)this.m_nIdTimeout));
		}

		/// <summary>
		/// Subscribers to OnLobbyConnect run first. The crypt key is then taken from glNCryptKeyArr
		/// at the index that a fixed version code gives.
		/// </summary>
		public override void ConnectHdl(object sender, ConnectArgs e)
		{
			this.FireConnect(sender, e);
			VersionCode versionCode = new VersionCode(100, 12, 0, 0, 70);
			this.m_nCryptKey = this.glNCryptKeyArr[versionCode.GetNCryptIndex()];
		}

		/// <summary>
		/// Its signature fits a TimerCallback. StartIdTimer passes it to a System.Threading.Timer,
		/// so it runs on a thread-pool thread each time the timer fires.
		/// </summary>
		public virtual void ReceiveIdTimeoutHdl(object sender)
		{
			this.OnReceiveIdTimeout();
		}

		public override void OnGroupDataReceived(CSocketsMessage rMsg)
		{
		}

		/// <summary>
		/// After LogOff every message is reported as handled and dropped. Otherwise the base class
		/// sees each message first, and only messages it leaves unhandled reach the switch. Types
		/// not listed in the switch return false.
		/// </summary>
		protected override bool HandleMessage(CSocketsMessage rMsg)
		{
			if (this.m_bLoggedOff)
			{
				return true;
			}
			if (base.HandleMessage(rMsg))
			{
				return true;
			}
			switch ((SocketsMessageType)rMsg.GetSType())
			{
			case SocketsMessageType.YOURID:
				this.HandleYourIdMsg(rMsg);
				return true;
			case SocketsMessageType.INVALIDPASSWORD:
				this.HandleInvalidPassword();
				return true;
			case SocketsMessageType.ALREADYLOGGEDON:
				this.HandleAlreadyLoggedOn();
				return true;
			case SocketsMessageType.LOCKOUT:
				this.HandleAccountLockout();
				return true;
			case SocketsMessageType.GUIDDISABLED:
				this.HandleGuidDisabled();
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// The timer is disposed and the field cleared, so no timeout follows the reply.
		/// </summary>
		public virtual void HandleYourIdMsg(CSocketsMessage rMsg)
		{
			if (this.m_pIdTimer != null)
			{
				this.m_pIdTimer.Dispose();
				this.m_pIdTimer = null;
			}
			// The buffer is rewound and six ints are read. Only the first, kept in m_nId, and the
			// fourth, kept in m_nCryptKey, are stored.
			DataBuffer pDataBuf = rMsg.GetPDataBuf();
			pDataBuf.Rewind();
			this.m_nId = pDataBuf.ReadInt();
			pDataBuf.ReadInt();
			pDataBuf.ReadInt();
			this.m_nCryptKey = pDataBuf.ReadInt();
			pDataBuf.ReadInt();
			pDataBuf.ReadInt();
			this.m_bIdReceived = true;
			YourIdData yourIdData = new YourIdData(rMsg);
			this.IdReceived(yourIdData);
			if (this.m_yourIdHandler != null)
			{
				Console.Write(WU.T(25174));
				this.m_yourIdHandler(this, new YourIdEventArgs());
			}
			this.m_nTicks = 0;
		}

		/// <summary>
		/// This handler and the three below it do nothing when no listener has been set.
		/// </summary>
		public virtual void HandleInvalidPassword()
		{
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.OnInvalidPassword(this);
			}
		}

		public virtual void HandleAlreadyLoggedOn()
		{
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.OnAlreadyLoggedOn(this);
			}
		}

		public virtual void HandleAccountLockout()
		{
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.OnAccountLockout(this);
			}
		}

		public virtual void HandleGuidDisabled()
		{
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.OnGuidDisabled(this);
			}
		}

		/// <summary>
		/// m_nId is overwritten with the id parsed by YourIdData before the listener, if any, is
		/// told.
		/// </summary>
		public virtual void IdReceived(YourIdData aYourId)
		{
			this.m_nId = aYourId.m_nId;
			this.m_bIdReceived = true;
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.IdReceived(this, aYourId);
			}
		}

		public virtual void OnReceiveIdTimeout()
		{
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.OnIdTimeout(this);
			}
		}

		/// <summary>
		/// The socket error code is not passed on; the listener only gets OnUnreachable.
		/// </summary>
		protected override void OnConnectError(object _sender, SocketError _err)
		{
			Logger.Debug(WU.T(25207), WU.T(24610), new object[0]);
			if (this.m_logonLstnr != null)
			{
				this.m_logonLstnr.OnUnreachable(this);
			}
		}

		/// <summary>
		/// The id is stamped only once a nonzero id is known and the message has no sender yet.
		/// While m_nId is 0, messages keep whatever sender they carry.
		/// </summary>
		public override void Send(CSocketsMessage _rMsg)
		{
			if (this.m_nId != 0 && _rMsg.GetIdSender() == 0)
			{
				_rMsg.SetIdSender(this.m_nId);
			}
			base.Send(_rMsg);
		}

		private void StartIdTimer(int nSeconds)
		{
			this.m_nIdTimeout = nSeconds;
			// A timer left from an earlier logon is stopped first, so only one fires.
			this.StopIdTimer();
			// Due time and period both equal nSeconds. With 30, the first timeout fires after 30 s
			// and then every 30 s until the timer is disposed.
			this.m_pIdTimer = new Timer(this.ReceiveIdTimeoutHdl, null, TimeSpan.FromSeconds((double)((float)nSeconds)), TimeSpan.FromSeconds((double)((float)nSeconds)));
		}

		/// <summary>
		/// The flag is set before sending, so HandleMessage swallows any reply that follows.
		/// Disposing the timer stops later timeout reports. The sender is set explicitly, so Send
		/// leaves it unchanged.
		/// </summary>
		public void LogOff()
		{
			this.m_bLoggedOff = true;
			CSocketsMessage csocketsMessage = base.CreateNewSocketMessage();
			csocketsMessage.SetSType(SocketsMessageType.LOGOFF);
			csocketsMessage.SetIdReceiver(1);
			csocketsMessage.SetIdSender(this.m_nId);
			this.Send(csocketsMessage);
			if (this.m_pIdTimer != null)
			{
				this.m_pIdTimer.Dispose();
				this.m_pIdTimer = null;
			}
		}

		/// <summary>
		/// Does nothing when no timer is running, so repeated calls have no further effect.
		/// </summary>
		public void StopIdTimer()
		{
			if (this.m_pIdTimer != null)
			{
				this.m_pIdTimer.Dispose();
				this.m_pIdTimer = null;
			}
		}

		/// <summary>
		/// Only one listener is kept: a new one replaces the old, and null turns notifications off.
		/// </summary>
		public void SetLogonListener(ILogonListener _lstnr)
		{
			this.m_logonLstnr = _lstnr;
		}

		protected void FireConnect(object sender, ConnectArgs e)
		{
			if (this.OnLobbyConnect != null)
			{
				this.OnLobbyConnect(sender, e);
			}
		}

		public event ConnectEventHandler OnLobbyConnect;

		/// <summary>
		/// A property with a field-style name, backed by m_nLoginModeValue.
		/// </summary>
		public int m_nLoginMode
		{
			get
			{
				return this.m_nLoginModeValue;
			}
			set
			{
				this.m_nLoginModeValue = value;
			}
		}

		private static IVersionCodeSource s_versionCodeSource;

		protected string m_strPassword = "";

		protected ILogonListener m_logonLstnr;

		private int m_nLoginModeValue;

		private YourIdEventHandler m_yourIdHandler;

		/// <summary>
		/// Null whenever no id timer is running; each stop path disposes the timer and clears this
		/// field.
		/// </summary>
		protected Timer m_pIdTimer;

		private int m_nIdTimeout;

		/// <summary>
		/// Set by LogOff and never cleared in this class; once true, HandleMessage drops
		/// everything.
		/// </summary>
		private bool m_bLoggedOff;

		private bool m_bIdReceived;
	}
}
