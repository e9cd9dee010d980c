// Stand-in for the chess lobby server (see ChessLobbyServer.cs): the console program.
using System;
using System.Threading;

namespace LobbyServer
{
	/// <summary>
	/// dotnet run --project stubs/LobbyServer -- ACCOUNTS_FILE: serves until Ctrl+C or the end of
	/// the process.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] _args)
		{
			if (_args.Length != 1)
			{
				Console.Error.WriteLine("usage: LobbyServer ACCOUNTS_FILE");
				return 2;
			}
			ChessLobbyServer server = new ChessLobbyServer(_args[0], Console.Out);
			server.Start();
			Console.WriteLine("lobby stand-in on 127.0.0.1:" + ChessLobbyServer.PORT + ", accounts in " + _args[0]);
			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
