/*
 * Drives a GameSession through the game's start: language choice, login, pack download and the
 * lobby. Each test opens a session, which is disposed when the test ends, and sends it scripted
 * taps through Do. RunUntil polls until a condition holds, and the test then checks scene objects,
 * preferences and the list of request names the session's server received. Tests that need a
 * failure put a canned reply under a response name in server.data before the step that asks for
 * it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start: logo, language, login, download, lobby.
public class StartTests
{
	[Fact]
	public void FirstRunAsksForTheLanguageAndSavesTheChoice()
	{
		// No language is given here, so the first run stops on the language popup; the other tests
		// pass "English" and never assert the popup.
		using (GameSession game = new GameSession())
		{
			Assert.True(game.RunUntil(() => game.Shows("LanguageSettingPopup/English")));
			game.Do("tap UI_Intro/LanguageSettingPopup/Japanese", "wait 0.5", "tap UI_Intro/LanguageSettingPopup/Confirm/OK");
			// The confirm writes the chosen language under the LPLanguage preference, and this
			// reads it back.
			Assert.Equal("Japanese", PlayerPrefs.GetString("LPLanguage"));
			// Loading goes on: the shared scenes come and the SDK starts, which shows the login button.
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			// Both roots already exist at the login screen, so they arrive with the shared scenes,
			// before any login.
			Assert.NotNull(GameObject.Find("UI_Popup"));
			Assert.NotNull(GameObject.Find("UI_HLobby"));
		}
	}

	[Fact]
	public void LoginVerifiesDownloadsThePacksAndEntersTheLobby()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			// Index 0, not just Contains: verify must be the very first request the server sees.
			Assert.Equal("REQ_V120_UserVerify", game.server.received[0]);
			Assert.Equal(1001, LPCommon.instance.user._number);
			Assert.True(LPDownload.instance.isDownloaded);
			// The text pack is in: keys show their texts.
			Assert.NotEqual("lobby_request_fail", Localization.Get("lobby_request_fail"));
			Assert.Contains("REQ_V210_LobbyInfo", game.server.received);
			Assert.Contains("REQ_NoticeList", game.server.received);
			Assert.Contains("REQ_GameDataSync", game.server.received);
			// The HUD shows the server's balances and the map its first chapter.
			Assert.True(game.Shows("UI_Popup/_heartCnt \"4\""));
			Assert.True(game.Shows("Chapters/HorizontalStage/_title \"Meadow Road\""));
		}
	}

	[Fact]
	public void AFailedDownloadShowsTheFailureAndItsRetryDownloadsAgain()
	{
		// A GUID in "N" form makes the folder name unique to this run and free of dashes.
		string empty = Path.Combine(Path.GetTempPath(), "no-packs-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(empty);
		System.Environment.SetEnvironmentVariable("GAME_PACKS", empty);
		try
		{
			using (GameSession game = new GameSession("English"))
			{
				// The session has already read the variable, so clearing it keeps other tests off
				// the empty folder while this session still downloads from it.
				System.Environment.SetEnvironmentVariable("GAME_PACKS", null);
				game.Login();
				Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message")));
				Assert.Equal(Localization.Get("lb_download_fail03"), LPCommonDialog.instance._message.text);
				Assert.False(LPDownload.instance.isDownloaded);

				// The packs come back: the dialog's button downloads from the first pack again.
				foreach (string dir in Directory.GetDirectories(Path.Combine(System.AppContext.BaseDirectory, "Packs")))
					CopyFolder(dir, Path.Combine(empty, Path.GetFileName(dir)));
				game.Do("tap UI_Popup/Dialog/OkStyle/OK");
				Assert.True(game.RunUntil(() => LPDownload.instance.isDownloaded, 30f));
			}
		}
		finally
		{
			// Runs even when an assertion fails, and the recursive delete also removes the copied
			// packs.
			Directory.Delete(empty, true);
		}
	}

	/// <summary>
	/// Copies recursively; File.Copy is called without overwrite, so the target must be a fresh
	/// folder.
	/// </summary>
	static void CopyFolder(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		foreach (string dir in Directory.GetDirectories(from)) CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
	}

	[Fact]
	public void ALevelResultLeftUnsentIsSentAfterTheNextLogin()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The singleton must exist before a result can be stored on it.
			game.RunUntil(() => LPCommon.instance != null);
			REQ_V250_PlayLevelResult result = new REQ_V250_PlayLevelResult();
			result.levelId = 3;
			result.score = 4321;
			LPCommon.instance.SetPlayLevelResult(result);
			PlayerPrefs.Reload();

			game.EnterLobby();
			int verify = game.server.received.IndexOf("REQ_V120_UserVerify");
			int resend = game.server.received.IndexOf("REQ_V250_PlayLevelResult");
			// IndexOf gives -1 for a missing name; verify sits at 0 or later, so a result never
			// sent fails this check.
			Assert.True(resend > verify);
			Assert.True(resend < game.server.received.IndexOf("REQ_V210_LobbyInfo"));
		}
	}

	[Fact]
	public void ATokenErrorFromTheServerReturnsToTheLoginScreen()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			// The reply carries a notify entry of type RES_Error with the invalid-token code,
			// stored as a long like the other canned numbers.
			game.server.data["RES_V290_MinimonGatchaReady"] = new Dictionary<string, object> {
				{ "notify", new List<object> { new Dictionary<string, object> { { "type", "RES_Error" }, { "nErrorCode", (long)TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN } } } } };
			game.Do("tap UI_Popup OnButtonGachaClicked");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"" + Localization.Get("cm_error_invalid_token"))));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			// Returning to login also tears down the lobby.
			Assert.Null(GameObject.Find("UI_HLobby"));
		}
	}

	[Fact]
	public void AFailedVerifyLogsOutAndReturnsToTheLoginScreen()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.server.data["RES_V120_UserVerify"] = new Dictionary<string, object> { { "nErrCode", -1L } };
			game.Login();
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"" + Localization.Get("cm_error_login_fail"))));
			// Before the text pack, the game's own table tells the text, not its key.
			Assert.NotEqual("cm_error_login_fail", LPCommonDialog.instance._message.text);
			// The failed verify also clears the login flag.
			Assert.False(LPCommon.instance.lineLogin);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
		}
	}
}

// Common dialogs.
public class DialogTests
{
	[Fact]
	public void CommonDialogsCloseOnEitherButtonAndRunItsAction()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The start button shows that loading is done and the popup root that hosts dialogs
			// exists.
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			string answer = null;
			LPCommonDialog.ShowYesNo("Really?", () => answer = "yes", () => answer = "no");
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"Really?\""));
			game.Do("tap UI_Popup/Dialog/YesNoStyle/No");
			Assert.Equal("no", answer);
			// Pressing No both runs its action and closes the dialog.
			Assert.False(game.Shows("UI_Popup/Dialog/_message"));

			LPCommonDialog.ShowOkay("Done", () => answer = "okay");
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.Equal("okay", answer);
			Assert.False(GameObject.Find("UI_Popup/Dialog"));
		}
	}
}
