using UnityEngine;
using Xunit;

// The start (A1-A7, H4): logo, language, login, download, lobby.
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
