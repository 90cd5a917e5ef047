// Starts the stand-in game server on 127.0.0.1 at the port from the setting GAME_SERVER_PORT.
using System;
using System.IO;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		int port = int.Parse(StandIns.Settings.Get("SERVER_PORT", "8490"));
		string packs = StandIns.Settings.Get("PACKS", Path.Combine(AppContext.BaseDirectory, "Packs"));
		GameServer server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "data"), packs);
		server.Start();
		Console.WriteLine("game server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
