using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;

// The game as the README starts it: the host's scene and prefab tables, the stand-in game server on
// a free port of 127.0.0.1 (with the extra data files named, as GAME_SERVER_EXTRA), and a fresh data
// folder; the player acts through the host's commands.
public class GameSession : IDisposable
{
	public readonly GameServer server;
	public readonly StringWriter output = new StringWriter();
	public readonly Player player;
	readonly string _folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public GameSession(string language = null, string firstScene = Scenes.First, string extra = null)
	{
		Runtime.Reset();
		// No text table yet, as in a program just started.
		Localization.Set("", null);
		LGUnity.LGUnityPlugin.Reset();
		StandIns.Settings.DataFolder = _folder;
		PlayerPrefs.Reload();
		if (language != null) PlayerPrefs.SetString("LPLanguage", language);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
		probe.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port);
		Environment.SetEnvironmentVariable("GAME_CDN", "http://127.0.0.1:" + port + "/cdn");
		Environment.SetEnvironmentVariable("GAME_SERVER_EXTRA", extra);
		server = Program.StartServer();
		player = new Player(output);
		Scenes.Register();
		Runtime.LoadScene(firstScene);
	}

	public void Do(params string[] lines)
	{
		foreach (string line in lines) player.Do(line);
	}

	public List<string> Screen { get { return Player.Screen(); } }

	// Whether a line of the screen holds the text, with or without the #N that tells rows of one name apart.
	public bool Shows(string text) { return Screen.Any(line => line.Contains(text) || Plain(line).Contains(text)); }

	public static string Plain(string line) { return Regex.Replace(line, @"#\d+(?=[/ ])", ""); }

	// Runs frames until the condition holds or the time is up.
	public bool RunUntil(Func<bool> done, float seconds = 20f)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done() && DateTime.Now < end) Runtime.Run(0.05f);
		return done();
	}

	// Taps the login button once it shows.
	public void Login()
	{
		if (!RunUntil(() => Shows("UI_Intro/StartButton"))) throw new TimeoutException("no login button");
		Do("tap UI_Intro/StartButton");
	}

	// Logs in and waits until the lobby is ready and the intro gone.
	public void EnterLobby()
	{
		Login();
		if (!RunUntil(() => NewLobbyControl.instance != null && NewLobbyControl.instance.isAllReady && Intro.instance == null, 30f))
			throw new TimeoutException("the lobby did not get ready");
	}

	public void Dispose()
	{
		server.Stop();
		Runtime.Reset();
		try { Directory.Delete(_folder, true); } catch (IOException) { }
	}
}
