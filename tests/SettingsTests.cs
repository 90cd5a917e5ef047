/*
 * Drives the settings popup through GameSession taps and checks the saved PlayerPrefs, the lobby
 * music and the screen. The sound, heart alert, language and colour-blind choices are each written
 * to PlayerPrefs. Some tests also start again or load the Stage scene to show that the next start
 * reads those choices back. Music finds the playing AudioSource each time it is read, so it
 * follows whatever Speaker the current scene holds.
 */
using UnityEngine;
using Xunit;

// Settings, language, colour-blind mode and sound.
public class SettingsTests
{
	const string Popup = "UI_Popup/_anchor/SettingPopup";

	/// <summary>
	/// Takes the first AudioSource on the Speaker found in the scene, and returns null when there
	/// is no Speaker.
	/// </summary>
	static AudioSource Music { get { return Object.FindObjectOfType(typeof(Speaker)) is Speaker s ? s.GetComponents<AudioSource>()[0] : null; } }

	[Fact]
	public void SettingsSwitchTheSoundAndAlertShowTheUserAndOpenTheBoardsAndVersions()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			// The lobby plays its music aloud by default.
			Assert.True(game.RunUntil(() => Music.isPlaying));
			Assert.Equal("linepop_2_bgm_lobby", Music.clip.name);
			Assert.True(Music.volume > 0f);

			// Every check on the popup below depends on this tap opening it first.
			game.Do("tap UI_Popup OnSettingButtonClicked");
			Assert.True(game.Shows(Popup + "/Version \"" + Localization.Get("lobby_version") + ":1.0.0_LOCAL\""));
			game.Do("tap " + Popup + "/BGMOn", "tap " + Popup + "/EFFOn", "tap " + Popup + "/HeartAlertOn");
			// The fallback of 1 makes the check fail if the key was never written, so it proves
			// the tap stored an explicit 0.
			Assert.Equal(0, PlayerPrefs.GetInt("soundBGM", 1));
			Assert.Equal(0, PlayerPrefs.GetInt("soundEff", 1));
			Assert.Equal(0, PlayerPrefs.GetInt("heartAlert", 1));
			// Volume 0 proves the BGM switch acts on the playing music, not just on the saved
			// value.
			Assert.Equal(0f, Music.volume);
			Assert.True(game.Shows(Popup + "/BGMOff"));

			game.Do("tap " + Popup + "/Help", "tap " + Popup + "/HowToPlay");
			Assert.Contains(LGUnity.LGUnityPlugin.printed, line => line.Contains("help"));
			Assert.Contains(LGUnity.LGUnityPlugin.printed, line => line.Contains("LGLP2_play"));

			// The version button works once the user number is shown; ten quick taps list the packs.
			game.Do("tap " + Popup + "/UserNo");
			Assert.True(game.Shows("\"userNo:1001\""));
			// The version tap only counts once the user number is shown, so the UserNo tap must
			// come first.
			for (int i = 0; i < 10; i++) game.Do("tap " + Popup + "/Version");
			Assert.True(game.RunUntil(() => game.Shows("VersionPopup/versions \"")));
			Assert.Contains(game.Screen, line => line.Contains("VersionPopup/versions") && line.Contains("map : 1") && line.Contains("text : 1"));
		}
	}

	[Fact]
	public void SavedSettingsAreReadBackOnTheNextStart()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The preference is set before EnterLobby, so the lobby has to read it at start for
			// the volume to be 0.
			PlayerPrefs.SetInt("soundBGM", 0);
			game.EnterLobby();
			Assert.Equal(0f, Music.volume);
			game.Do("tap UI_Popup OnSettingButtonClicked");
			Assert.True(game.Shows(Popup + "/BGMOff"));
			Assert.False(game.Shows(Popup + "/BGMOn"));
		}
	}

	[Fact]
	public void AChangedLanguageIsSavedAndTheNextStartUsesIt()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			string english = Localization.Get("lobby_request_fail");
			game.Do("tap UI_Popup OnSettingButtonClicked", "tap " + Popup + "/Main/Language", "tap " + Popup + "/Language/Japanese");
			Assert.True(game.Shows("UI_Popup/_anchor/LanguageChangePopup/_message [text_changelanguage_jp]"));
			game.Do("tap UI_Popup/_anchor/LanguageChangePopup/OK");
			Assert.Equal("Japanese", PlayerPrefs.GetString("LPLanguage"));

			// The next start, on the same data folder, shows the texts in Japanese.
			LPCommon.instance.GotoLogin();
			game.EnterLobby();
			Assert.Equal(SystemLanguage.Japanese, LPLocalization.LPLanguage);
			Assert.NotEqual(english, Localization.Get("lobby_request_fail"));
		}
	}

	[Fact]
	public void NoSavedLanguageFallsBackToTheDevicesLanguage()
	{
		// No language is passed here, so the language shown comes from the fallback alone.
		using (GameSession game = new GameSession())
		{
			Assert.Equal(SystemLanguage.English, LPLocalization.LPLanguage);
		}
	}

	[Fact]
	public void TheColourBlindModeIsSavedAndFiltersThePuzzleCamera()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnSettingButtonClicked", "tap " + Popup + "/ColorBlindness",
				"tap UI_Popup/_anchor/ColorBlindnessPopup/ToggleForRed", "tap UI_Popup/_anchor/ColorBlindnessPopup/OK");
			Assert.Equal("Red", PlayerPrefs.GetString("ColorBlind"));

			Runtime.LoadScene("Stage");
			ColorBlindnessFilter filter = (ColorBlindnessFilter)Object.FindObjectOfType(typeof(ColorBlindnessFilter));
			// The check runs one frame after the scene load.
			Runtime.Frame();
			Assert.True(filter.enabled);

			// The old filter is destroyed so the FindObjectOfType after the reload cannot return
			// it instead of the new scene's filter.
			Object.DestroyImmediate(filter.gameObject);
			PlayerPrefs.SetString("ColorBlind", "Normal");
			Runtime.LoadScene("Stage");
			filter = (ColorBlindnessFilter)Object.FindObjectOfType(typeof(ColorBlindnessFilter));
			Runtime.Frame();
			Assert.False(filter.enabled);
		}
	}
}
