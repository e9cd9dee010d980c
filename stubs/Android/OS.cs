// Stands in for the Android platform: Android.OS (the UI looper, Handler, Bundle).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	// The single UI-thread message queue. Whichever thread pumps it (Loop or RunUntil) is the UI
	// thread while it pumps; SynchronizationContext.Current is the looper's context there. Other
	// threads post to it. An exception thrown by a message leaves the pump to its caller, as an
	// uncaught exception ends an Android app.
	public sealed class Looper : Java.Lang.Object
	{
		sealed class Msg { public long Due; public Action Run; public object Owner; }

		public static Looper MainLooper { get; } = new Looper();

		readonly List<Msg> m_queue = new List<Msg>();
		Thread m_thread;
		bool m_quit;
		long m_lastRun;

		Looper() { SyncContext = new LooperSynchronizationContext(this); }

		public SynchronizationContext SyncContext { get; }
		public bool IsCurrentThread => m_thread == Thread.CurrentThread;

		internal void Post(Action run, long delayMillis, object owner)
		{
			var msg = new Msg { Due = Environment.TickCount64 + Math.Max(0, delayMillis), Run = run, Owner = owner };
			lock (m_queue)
			{
				int i = m_queue.Count;
				while (i > 0 && m_queue[i - 1].Due > msg.Due)
					i--;
				m_queue.Insert(i, msg);
				Monitor.PulseAll(m_queue);
			}
		}

		internal void Remove(Action run, object owner)
		{
			lock (m_queue)
				m_queue.RemoveAll(m => m.Owner == owner && (run == null || m.Run.Equals(run)));
		}

		// Runs messages on the calling thread until the condition holds (true) or the time is up
		// (false). The condition is checked before each message.
		public bool RunUntil(Func<bool> done, int timeoutMillis) => Pump(done, Environment.TickCount64 + timeoutMillis);

		public void Loop() => Pump(() => m_quit, long.MaxValue);

		// Runs messages until none has been due for quietMillis (true) or the time is up (false):
		// what the app does in answer to an input, replies from the network included.
		public bool RunUntilQuiet(int quietMillis, int timeoutMillis)
		{
			m_lastRun = Environment.TickCount64;
			return RunUntil(() => Environment.TickCount64 - m_lastRun >= quietMillis, timeoutMillis);
		}

		// Drops every waiting message, as a new start of the app's process does.
		public void Clear()
		{
			lock (m_queue)
				m_queue.Clear();
		}

		public void Quit()
		{
			lock (m_queue) { m_quit = true; Monitor.PulseAll(m_queue); }
		}

		bool Pump(Func<bool> done, long deadline)
		{
			var prevThread = m_thread;
			var prevCtx = SynchronizationContext.Current;
			m_thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(SyncContext);
			try
			{
				while (true)
				{
					if (done())
						return true;
					Msg msg = null;
					lock (m_queue)
					{
						long now = Environment.TickCount64;
						if (m_queue.Count > 0 && m_queue[0].Due <= now)
						{
							msg = m_queue[0];
							m_queue.RemoveAt(0);
						}
						else if (now >= deadline)
							return done();
						else
						{
							long wait = Math.Min(deadline - now, m_queue.Count > 0 ? m_queue[0].Due - now : int.MaxValue);
							Monitor.Wait(m_queue, (int) Math.Min(wait, 10)); // re-checks the condition often
						}
					}
					if (msg != null)
					{
						msg.Run();
						m_lastRun = Environment.TickCount64;
					}
				}
			}
			finally
			{
				m_thread = prevThread;
				SynchronizationContext.SetSynchronizationContext(prevCtx);
			}
		}
	}

	sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper m_looper;
		public LooperSynchronizationContext(Looper looper) { m_looper = looper; }
		public override void Post(SendOrPostCallback d, object state) => m_looper.Post(() => d(state), 0, null);
		public override void Send(SendOrPostCallback d, object state)
		{
			if (m_looper.IsCurrentThread)
			{
				d(state);
				return;
			}
			using var done = new ManualResetEventSlim();
			m_looper.Post(() => { try { d(state); } finally { done.Set(); } }, 0, null);
			done.Wait();
		}
		public override SynchronizationContext CreateCopy() => this;
	}

	public class Handler : Java.Lang.Object
	{
		public Handler() : this(Looper.MainLooper) { }
		public Handler(Looper looper) { Looper = looper; }
		public Looper Looper { get; }
		public bool Post(Action action) => PostDelayed(action, 0);
		public bool PostDelayed(Action action, long delayMillis) { Looper.Post(action, delayMillis, this); return true; }
		public void RemoveCallbacks(Action action) => Looper.Remove(action, this);
	}

	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> m_map;
		public Bundle() { m_map = new Dictionary<string, object>(); }
		public Bundle(Bundle b) { m_map = new Dictionary<string, object>(b.m_map); }

		T Get<T>(string key, T def) => m_map.TryGetValue(key, out var o) && o is T t ? t : def;

		public bool ContainsKey(string key) => m_map.ContainsKey(key);
		public void PutInt(string key, int value) => m_map[key] = value;
		public int GetInt(string key) => Get(key, 0);
		public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public void PutBoolean(string key, bool value) => m_map[key] = value;
		public bool GetBoolean(string key) => Get(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
		public void PutString(string key, string value) => m_map[key] = value;
		public string GetString(string key) => Get<string>(key, null);
		public void PutByteArray(string key, byte[] value) => m_map[key] = value;
		public byte[] GetByteArray(string key) => Get<byte[]>(key, null);
	}
}
