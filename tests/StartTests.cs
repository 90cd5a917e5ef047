using UnityEngine;
using Xunit;

// The start (A1-A7): logo, language, login, download, lobby.
public class StartTests
{
	[Fact]
	public void FirstRunAsksForTheLanguageAndSavesTheChoice()
	{
		using (GameSession game = new GameSession())
		{
			Assert.True(game.RunUntil(() => game.Shows("LanguageSettingPopup/English")));
			game.Do("tap UI_Intro/LanguageSettingPopup/Japanese", "wait 0.5", "tap UI_Intro/LanguageSettingPopup/Confirm/OK");
			Assert.Equal("Japanese", PlayerPrefs.GetString("LPLanguage"));
			// Loading goes on: the shared scenes come and the SDK starts, which shows the login button.
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			Assert.NotNull(GameObject.Find("UI_Popup"));
			Assert.NotNull(GameObject.Find("UI_HLobby"));
		}
	}
}

// Common dialogs (H4).
public class DialogTests
{
	[Fact]
	public void CommonDialogsCloseOnEitherButtonAndRunItsAction()
	{
		using (GameSession game = new GameSession("English"))
		{
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			string answer = null;
			LPCommonDialog.ShowYesNo("Really?", () => answer = "yes", () => answer = "no");
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"Really?\""));
			game.Do("tap UI_Popup/Dialog/YesNoStyle/No");
			Assert.Equal("no", answer);
			Assert.False(game.Shows("UI_Popup/Dialog/_message"));

			LPCommonDialog.ShowOkay("Done", () => answer = "okay");
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.Equal("okay", answer);
			Assert.False(GameObject.Find("UI_Popup/Dialog"));
		}
	}
}
