using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using Xunit;

// The tools, each started as its own scene. The host starts them in the data folder, as in
// a level designer's project folder, with the shipped levels (MapData/), text tables and chapter layout.
public class ToolTests : IDisposable
{
	readonly string _before = Environment.CurrentDirectory;

	public void Dispose() { Environment.CurrentDirectory = _before; }

	static GameSession Start(string tool)
	{
		GameSession game = new GameSession("English", tool);
		Assert.Equal(StandIns.Settings.DataFolder, Environment.CurrentDirectory);
		game.Do("wait 0.1");
		return game;
	}

	static Dictionary<string, object> ReadJson(string file)
	{
		return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(file));
	}

	static string Value(string input) { return Player.Find(input).GetComponent<UIInput>().value; }

	// The keys of the text table that the host put in the tool's folder.
	static List<string> Keys()
	{
		List<string> keys = new List<string>();
		foreach (string line in File.ReadAllLines("localization.txt")) keys.Add(line.Split('\t')[0]);
		return keys;
	}

	// The screen shows texts where the tool asks for them: no label holds a key of the text table.
	static void ShowsNoKey(GameSession game)
	{
		List<string> keys = Keys();
		Assert.DoesNotContain(game.Screen, line => keys.Exists(key => line.Contains("\"" + key + "\"")));
	}

	// Drags the jewel that the board's hint names onto a neighbour, as a finger would, the one
	// where its colour lines up first, until a swap is taken (the turn count goes down); lets the
	// board settle.
	static bool PlayAMove(GameSession game, Stage stage)
	{
		List<Jewel> hints;
		Assert.True(stage.FindHint(out hints));
		Jewel mover = hints[0];
		List<Jewel> others = new List<Jewel>();
		for (LPDirection dir = LPDirection.North; dir <= LPDirection.South; dir++)
			if (mover.GetDirection(dir) && !hints.Contains(mover.GetDirection(dir))) others.Add(mover.GetDirection(dir));
		others.Sort((a, b) => stage.HasMatch(b, mover.category).CompareTo(stage.HasMatch(a, mover.category)));
		int turn = StageControl.instance.turn;
		Vector3 from = Camera.main.WorldToScreenPoint(mover.transform.position);
		foreach (Jewel other in others)
		{
			Vector3 to = Camera.main.WorldToScreenPoint(other.transform.position);
			game.Do(string.Format("drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
			bool taken = game.RunUntil(() => StageControl.instance.turn < turn, 2f);
			game.RunUntil(() => stage.inputEnabled && !stage.HasEvent(), 10f);
			if (taken) return true;
		}
		return false;
	}

	[Fact]
	public void TheLevelToolEditsALevelSavesItImportsAndPlaysIt()
	{
		using (GameSession game = Start("MapInfoTool"))
		{
			const string tool = "UI_Tool/MapInfoTool/";
			Dictionary<string, object> shipped = ReadJson("MapData/mapdata_1.txt");
			long turns = (long)((Dictionary<string, object>)shipped["stage"])["turn"];
			int count = Directory.GetFiles("MapData", "mapdata_*.txt").Length - Directory.GetFiles("MapData", "mapdata_*_*.txt").Length;
			Stage stage = StageControl.instance._stage;
			Assert.True(game.RunUntil(() => stage.started));
			game.Do("tap " + tool + "Load", "tap " + tool + "SelectStage/Maps/GameMapListItem/Select");
			Assert.True(game.Shows("_villageLabel \"Total Map : " + count + "\""));
			Assert.True(game.Shows("_titleLabel \"" + shipped["nick"] + "\""));

			// The turns and the mission through the tool's fields; a cell as the engine's editor
			// sets it (the tool has no control of its own for cells).
			game.Do("type " + tool + "_inputPlayTurn " + (turns + 13),
				"tap " + tool + "MissionTab",
				"tap " + tool + "SetMissions/ToggleForBlockClear",
				"type " + tool + "SetMissions/Goals/Blocks/Block0 12");
			stage.GetBaseHold(2, 3).baseState = BaseHoldState.NotUsed;
			// A background chosen from those the game has.
			game.Do("tap " + tool + "OptionTab", "tap " + tool + "GameProperties/Background");
			string background = tool + "SelectBackground/Backgrounds/BackgroundListItem";
			if (Player.Find(background + "/_labelName").GetComponent<UILabel>().text != "Bg_3") background += "#1";
			game.Do("tap " + background + "/Select");
			game.Do("tap " + tool + "Save");
			Assert.True(game.Shows("_systemDescLabel \"[00FF00]Save is completed\""));

			Dictionary<string, object> file = ReadJson("MapData/mapdata_1.txt");
			Dictionary<string, object> level = (Dictionary<string, object>)file["stage"];
			Assert.Equal(turns + 13, level["turn"]);
			Assert.Equal("Prefabs/Background/Bg_3", level["backgroundPath"]);
			Dictionary<string, object> mission = (Dictionary<string, object>)level["clearCondition"];
			Assert.Equal("BlockClear", mission["condition"]);
			Dictionary<string, object> goal = (Dictionary<string, object>)((List<object>)mission["BlockClear"])[0];
			Assert.Equal("Yellow", goal["category"]);
			Assert.Equal(12L, goal["threshold"]);
			Assert.Contains((List<object>)level["baseHolds"], cell =>
			{
				Dictionary<string, object> c = (Dictionary<string, object>)cell;
				return (long)c["x"] == 2 && (long)c["y"] == 3 && (string)c["state"] == "NotUsed";
			});
			string version = DateTime.Now.ToString("yyMMdd");
			Assert.Equal(version, file["version"]);
			using (BinaryReader index = new BinaryReader(File.OpenRead("MapData/MapInfo.bytes")))
			{
				Assert.Equal(count, index.ReadInt32());
				Assert.Equal(int.Parse(version), index.ReadInt32());
			}
			Dictionary<string, object> first = (Dictionary<string, object>)((List<object>)ReadJson("MapData/UnifiedMapInfo.txt")["levels"])[0];
			Assert.Equal("BlockClear", first["condition"]);
			Assert.Equal(turns + 13, first["turn"]);
			// The summary is made from the files as they were before this save.
			Assert.StartsWith("1," + turns + ",", File.ReadAllLines("MapData/gameinfo.csv")[1]);

			// Read back by the tool, then played: the mission shows, then the board takes a move;
			// stopping puts the level back as saved.
			game.Do("tap " + tool + "StageTab", "tap " + tool + "Load", "wait 0.1", "tap " + tool + "SelectStage/Maps/GameMapListItem/Select");
			Assert.True(game.Shows("_selectMapTurn \"Turn : " + (turns + 13) + "\""));
			Assert.True(game.Shows("BlockItem/_text \"12\""));
			game.Do("tap " + tool + "Play");
			Assert.True(game.Shows("Play \"STOP\""));
			Assert.True(game.RunUntil(() => !stage.preView && stage.inputEnabled, 10f));
			ShowsNoKey(game);
			Assert.True(PlayAMove(game, stage));
			// The tool ignores a stop while the board still has an event running.
			Assert.True(game.RunUntil(() => !stage.HasEvent()));
			game.Do("tap " + tool + "Play");
			Assert.True(game.RunUntil(() => game.Shows("_turn \"" + (turns + 13) + "\"")));
			Assert.True(game.Shows("Play \"PLAY\""));

			// The import folder's levels join the list after the loaded ones and save as the next.
			Directory.CreateDirectory("Import");
			File.Copy("MapData/mapdata_2.txt", "Import/mapdata_1.txt");
			game.Do("tap " + tool + "Import");
			Assert.True(game.Shows("YesNoStyle/Yes \"" + Localization.Get("msg_btn_yes") + "\""));
			ShowsNoKey(game);
			game.Do("tap UI_Popup/Dialog/YesNoStyle/Yes");
			Assert.True(game.Shows("_villageLabel \"Total Map : " + (count + 1) + "\""));
			Assert.True(game.Shows("_systemDescLabel \"[00FF00]Import is completed\""));
			game.Do("wait 0.1", "tap " + tool + "SelectStage/Maps/GameMapListItem/Select", "tap " + tool + "Save");
			Assert.Equal(ReadJson("MapData/mapdata_2.txt")["nick"], ReadJson("MapData/mapdata_" + (count + 1) + ".txt")["nick"]);

			// The tool tips: a row for each kind of piece or block, by its key in the level files.
			game.Do("tap " + tool + "ToolTipTab");
			Assert.True(game.Shows("ToolTips/List/ToolTipListItem/_key \"Stone\""));
		}
	}

	[Fact]
	public void TheChapterToolWritesTheLayoutTheLobbyReads()
	{
		using (GameSession game = Start("NewStageLevelTool"))
		{
			const string tool = "UI_StageTool/NewStageLevelTool/";
			// The shipped layout, its first chapter in view: renamed, made longer, and a chapter
			// added before the closing "coming soon" one.
			game.Do("tap " + tool + "Load");
			Assert.True(game.Shows("_history \"History : Load is succeeded.\""));
			// The chapters' titles show, and no login's new day sends the designer away.
			ShowsNoKey(game);
			Assert.False(game.Shows(Localization.Get("cm_goto_title_for_reward")));
			int chapters = HorizontalStageController.instance.GetStageCount();
			int start = HorizontalStageController.instance.GetStageData(0).startLevel;
			game.Do("type " + tool + "_title Sunny Hills", "type " + tool + "_end 12", "tap " + tool + "AddStage");
			Assert.True(game.Shows("_stageCnt \"Total Chapter : " + (chapters + 1) + "\""));
			game.Do("tap " + tool + "Save");
			Assert.True(game.Shows("_history \"History : Save is succeeded.\""));

			List<object> written = (List<object>)ReadJson("Assets/Resources/StageData/UnifiedLobbyInfo.txt")["chapters"];
			Assert.Equal(chapters, written.Count);
			Assert.Equal(12L, ((Dictionary<string, object>)written[0])["end"]);

			// Once the tool is gone, the lobby reads the layout from the game's resources.
			UnityEngine.Object.Destroy(NewStageLevelTool.instance.gameObject);
			game.Do("wait 0.1");
			NewLobbyControl.instance.LoadStageData();
			HorizontalStageController lobby = HorizontalStageController.instance;
			Assert.Equal(chapters + 1, lobby.GetStageCount());
			Assert.Equal("Sunny Hills", lobby.GetStageData(0).title);
			Assert.Equal(start, lobby.GetStageData(0).startLevel);
			Assert.Equal(12, lobby.GetStageData(0).endLevel);
		}
	}

	[Fact]
	public void TheSkillToolsEditRoundTripsThroughItsFile()
	{
		using (GameSession game = Start("SkillInfoTool"))
		{
			const string tool = "UI_Tool/SkillInfoTool/";
			Dictionary<string, object> shipped = ReadJson("textdata_skill.txt");
			List<long> ids = new List<string>(((Dictionary<string, object>)shipped["skill"]).Keys).ConvertAll(long.Parse);
			ids.Sort();
			string id = ids[0].ToString();
			long value = (long)((Dictionary<string, object>)((Dictionary<string, object>)shipped["skill"])[id])["M_Skill_Value"] + 2;

			// The skills listed by id; the first one's value edited, set and saved.
			game.Do("tap UI_Tool/MapInfoTool/Skill", "wait 0.1", "tap " + tool + "Load");
			Assert.True(game.Shows("_labelSkillId \"" + id + "\""));
			game.Do("tap " + tool + "SelectSkill/Skills/GameSkillListItem/Select");
			Assert.True(game.Shows("_labelSkillID \"" + id + "\""));
			ShowsNoKey(game);
			game.Do("type " + tool + "_inputValue " + value, "tap " + tool + "Set", "tap " + tool + "Save");

			Dictionary<string, object> saved = ReadJson("textdata_skill.txt");
			Assert.Equal(value, ((Dictionary<string, object>)((Dictionary<string, object>)saved["skill"])[id])["M_Skill_Value"]);
			foreach (KeyValuePair<string, object> minimon in (Dictionary<string, object>)shipped["minimon"])
				Assert.Equal(((Dictionary<string, object>)minimon.Value)["M_Skills"], ((Dictionary<string, object>)((Dictionary<string, object>)saved["minimon"])[minimon.Key])["M_Skills"]);
			string[] row = File.ReadAllLines("textdata.csv")[1].Split(',');
			Assert.Equal(id, row[0]);
			Assert.DoesNotContain(row[row.Length - 1], Keys());

			// Back to the level tool, which reads the game data again, and into the skills.
			game.Do("tap " + tool + "Game", "tap UI_Tool/MapInfoTool/Skill", "tap " + tool + "Load", "wait 0.1",
				"tap " + tool + "SelectSkill/Skills/GameSkillListItem/Select");
			Assert.Equal(value.ToString(), Value(tool + "_inputValue"));

			// The first skill given the lowest free id of its type's block and saved: the minimons
			// that carry it carry the new id.
			string renumbered = ((long)((Dictionary<string, object>)((Dictionary<string, object>)shipped["skill"])[id])["M_Skill_Type"] * 10000).ToString();
			game.Do("tap " + tool + "Set", "tap " + tool + "SelectSkill/Skills/GameSkillListItem/UpdateId", "tap UI_Popup/Dialog/YesNoStyle/Yes", "tap " + tool + "Save");
			saved = ReadJson("textdata_skill.txt");
			Assert.True(((Dictionary<string, object>)saved["skill"]).ContainsKey(renumbered));
			foreach (KeyValuePair<string, object> minimon in (Dictionary<string, object>)shipped["minimon"])
			{
				string[] carried = ((string)((Dictionary<string, object>)minimon.Value)["M_Skills"]).Split(',');
				Assert.Equal(string.Join(",", Array.ConvertAll(carried, s => s == id ? renumbered : s)), ((Dictionary<string, object>)((Dictionary<string, object>)saved["minimon"])[minimon.Key])["M_Skills"]);
			}
		}
	}

	[Fact]
	public void TheTextToolShowsAKeysTextInEachLanguage()
	{
		using (GameSession game = Start("TextTool"))
		{
			string[] table = File.ReadAllLines("localization.txt");
			string[] languages = table[0].Split('\t');
			string[] texts = table[1].Split('\t');
			foreach (string language in new[] { "Korean", "Japanese", "English", "Chinese", "Thai" })
			{
				int column = Array.IndexOf(languages, language);
				if (column < 1) continue;
				game.Do("tap UI_TextTool/TextTool/ToggleFor_" + language, "wait 0.1", "tap UI_TextTool/TextTool/Keys/KeyListItem/Key");
				Assert.True(game.Shows("Keys/KeyListItem/Key \"" + texts[0] + "\""));
				Assert.True(game.Shows("TextTool/" + language + " \"" + texts[column].Replace("\\n", "\n") + "\""));
			}
		}
	}

	// The test hook of the lobby's interface: a button the scene wires to it writes a money log.
	[Fact]
	public void TheMoneyLogTestButtonWritesAMoneyLog()
	{
		using (GameSession game = new GameSession("English"))
		{
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			game.Do("tap UI_Popup TalriRexTestButton");
			Assert.Contains(Growthy.Growthy.calls, call => call.StartsWith("trackCustomEvent MONEY") && call.Contains("\"L_MRSN_DTL\":\"L_MRSN_DTL\""));
		}
	}
}
