// The settings screens: the settings popup's switches, language and version buttons, the language
// change and colour-blind popups, and the colour filter on the puzzle camera.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each registration hands Runtime a factory for a prefab path that builds the object tree in
	/// code: a UIPanel root, the popup script, and named children made by Button and Child. The
	/// popup's serialized fields are assigned here by hand. The children's names are the path parts
	/// that show prints and that tap and type take.
	/// </summary>
	static partial void RegisterSettings()
	{
		Runtime.RegisterPrefab("Prefabs/Popup/SettingPopup", () =>
		{
			GameObject go = new GameObject("SettingPopup");
			go.AddComponent<UIPanel>();
			SettingPopup popup = go.AddComponent<SettingPopup>();
			popup._BGMOn = Button(go, "BGMOn", popup, "OnBGMOnButtonClicked").GetComponent<UIButton>();
			popup._BGMOff = Button(go, "BGMOff", popup, "OnBGMOffButtonClicked").GetComponent<UIButton>();
			popup._EFFOn = Button(go, "EFFOn", popup, "OnEFFOnButtonClicked").GetComponent<UIButton>();
			popup._EFFOff = Button(go, "EFFOff", popup, "OnEFFOffButtonClicked").GetComponent<UIButton>();
			popup._HeartAlertOn = Button(go, "HeartAlertOn", popup, "OnHeartAlertOnButtonClicked").GetComponent<UIButton>();
			popup._HeartAlertOff = Button(go, "HeartAlertOff", popup, "OnHeartAlertOffButtonClicked").GetComponent<UIButton>();
			popup._versionButton = Button(go, "Version", popup, "OnButtonVersionInfo").GetComponent<UIButton>();
			// The version label is added to the version button's own object, so show lists the
			// version text under that button's path.
			popup._clientVersion = popup._versionButton.gameObject.AddComponent<UILabel>();
			Button(go, "UserNo", popup, "ShowUserNo");
			Button(go, "Notice", popup, "OnNoticeButtonClicked");
			Button(go, "Help", popup, "OnHelpButtonClicked");
			Button(go, "HowToPlay", popup, "OnHowToPlayButtonClicked");
			Button(go, "ColorBlindness", popup, "OnColorBlindnessButtonClicked");
			Button(go, "Close", popup, "OnSettingCloseButtonClicked");
			popup._settingMain = Child(go, "Main");
			popup._languageSetting = Child(go, "Language");
			// The language button sits under Main, while the language choices sit under Language.
			// Their paths therefore differ only in that folder, e.g. Main/Language against
			// Language/English.
			Button(popup._settingMain, "Language", popup, "OnLanguageButtonClicked");
			string[] languages = { "Japanese", "English", "Taiwan", "Thailand", "Korean" };
			popup._languageButtons = new UISprite[languages.Length];
			popup._languageSelRound = new GameObject[languages.Length];
			// Both arrays follow the order of languages, so index 0 holds Japanese's sprite and
			// its "Selected" child. Each handler name is built from the same word, e.g.
			// OnLangKoreanButtonClicked.
			for (int i = 0; i < languages.Length; i++)
			{
				popup._languageButtons[i] = Button(popup._languageSetting, languages[i], popup, "OnLang" + languages[i] + "ButtonClicked").GetComponent<UISprite>();
				popup._languageSelRound[i] = Child(popup._languageButtons[i].gameObject, "Selected");
			}
			return go;
		});

		Runtime.RegisterPrefab("Prefabs/Popup/LanguageChangePopup", () =>
		{
			GameObject go = new GameObject("LanguageChangePopup");
			go.AddComponent<UIPanel>();
			LanguageChangePopup popup = go.AddComponent<LanguageChangePopup>();
			Button(go, "OK", popup, "OnOkay");
			Button(go, "Close", popup, "OnClose");
			return go;
		});

		// The toggles' names end in the mode they choose.
		Runtime.RegisterPrefab("Prefabs/Popup/ColorBlindnessPopup", () =>
		{
			GameObject go = new GameObject("ColorBlindnessPopup");
			go.AddComponent<UIPanel>();
			ColorBlindnessPopup popup = go.AddComponent<ColorBlindnessPopup>();
			foreach (string mode in new[] { "Normal", "Red", "Green", "Blue" })
			{
				GameObject toggle = Child(go, "ToggleFor" + mode);
				// The BoxCollider gives the toggle something a touch can hit. Group 1 on every
				// toggle makes them a radio group in NGUI, so choosing one clears the rest. Each
				// change calls OnSelectToggle on the popup.
				toggle.AddComponent<BoxCollider>();
				UIToggle t = toggle.AddComponent<UIToggle>();
				t.group = 1;
				t.onChange.Add(new EventDelegate(popup, "OnSelectToggle"));
			}
			Button(go, "OK", popup, "OnOkay");
			return go;
		});
	}
}
