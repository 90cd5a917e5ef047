// The start: registers the game's scenes and prefabs, starts the stand-in game server and the first
// scene, runs frames, and reads the player's input as lines on standard input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Logger.Level = int.Parse(StandIns.Settings.Get("LOG_LEVEL", "1"));
		GameServer server = StartServer();
		Scenes.Register();
		Runtime.LoadScene(args.Length > 0 ? args[0] : Scenes.First);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		Player player = new Player(Console.Out);
		while (!Application.quitRequested)
		{
			string line;
			if (lines.TryTake(out line) && !player.Do(line)) break;
			Runtime.Run(1f / 60f);
		}
		server.Stop();
		return 0;
	}

	// The stand-in game server on 127.0.0.1, in this process.
	public static GameServer StartServer()
	{
		int port = int.Parse(StandIns.Settings.Get("SERVER_PORT", "8490"));
		string home = AppContext.BaseDirectory;
		GameServer server = new GameServer(port, Path.Combine(home, "data"), StandIns.Settings.Get("PACKS", Path.Combine(home, "Packs")));
		server.Start();
		return server;
	}
}
