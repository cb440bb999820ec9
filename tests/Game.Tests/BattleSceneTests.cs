/*
 * Drives the battle scene through the host with scripted clicks. Each test checks the captured log
 * for step names in order, then checks the game data left behind. Log swaps standard output for a
 * StringWriter, so every Debug.Log line ends up in the returned text. Click, Next and PlayOut
 * build up from one click to a whole battle. GameDatas.Instance and RootManager.rootCount are
 * static and outlive each test, and the assembly runs tests one at a time.
 */
using System;
using System.IO;
using BattleSystem;
using DataSet;
using Host;
using RootManagers;
using Xunit;

public class BattleSceneTests
{
	// Runs the scene as the host does, with the log captured; a shown battle is first led to its command input.
	private static string Log(bool auto, Action clicks)
	{
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			BattleHost.Setup(auto);
			BattleHost.Open();
			// With auto true, the || short-circuits, so Next is never called.
			Assert.True(BattleHost.Frames() && (auto || Next()));
			clicks();
		} finally {
			// Restored in finally so that a failed assert does not leave later output captured.
			Console.SetOut(stdout);
		}
		return log.ToString();
	}

	// A click, then frames until the scene waits again; false once the game has left the scene.
	private static bool Click(string click)
	{
		BattleHost.Click(click);
		return BattleHost.Frames();
	}

	// Presses next at every hold.
	private static bool Next()
	{
		bool going = true;
		// Returns false only if a click reports that the game has left the scene.
		while (going && BattleHost.view.holding) {
			going = Click("next");
		}
		return going;
	}

	// A player who starts each round and presses next at every hold, until the game leaves the scene.
	private static void PlayOut()
	{
		// One round per pass. A battle still running after 100 rounds fails the test.
		for (int i = 0; i < 100; i++) {
			if (!Next() || !Click("BATTLE_START")) {
				return;
			}
		}
		Assert.Fail("the battle did not end");
	}

	private static void AssertInOrder(string log, params string[] lines)
	{
		int at = 0;
		foreach (string line in lines) {
			// Each search starts at the previous match, so the lines must appear in the given
			// order. An empty line matches at once.
			at = log.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(at >= 0, "missing or out of order: " + line);
		}
	}

	[Fact]
	public void Battle()
	{
		// Read before the run, since the counter keeps its count from earlier tests.
		int roots = RootManager.rootCount;
		string log = Log(false, PlayOut);
		UserData user = GameDatas.Instance.userData;
		GameData gd = user.gameData;
		DivisionData player = user.Divisions.player[0], enemy = user.Divisions.enemy[0];
		AssertInOrder(log, "初期設定", "工作演出", "開幕スキル効果発動", "戦闘前会話", "コマンド入力", "ラウンド開始スキル効果",
			"ユニット戦闘", "[view] attack", "報酬スキル効果", "勝敗報酬判定", "戦闘後会話", "戦闘結果表示", "[view] result ",
			"最終戦果表示", "[view] finalResult ", "[view] finalResultEnd", "ルートノードに戻る");
		Assert.Equal(roots + 2, RootManager.rootCount);
		Assert.True(enemy.HPALL < enemy.HPMAXALL);
		Assert.True(player.CheckAllDeath() || enemy.CheckAllDeath() || log.Contains("ラウンド終了" + Environment.NewLine));
		// Slots 4 and 5 must hold each side's lost HP: total max HP minus total HP left.
		Assert.Equal(enemy.HPMAXALL - enemy.HPALL, gd.finalRewardList[4]);
		Assert.Equal(player.HPMAXALL - player.HPALL, gd.finalRewardList[5]);
		Assert.True(user.forceData.resultNow[4] > 0);
		Assert.Contains(player.unit, u => u != null && u.exp > 0);
		// resultNow[0] must be 1 exactly when result[0] is negative.
		Assert.Equal(gd.result[0] < 0 ? 1 : 0, user.forceData.resultNow[0]);
	}

	[Fact]
	public void Commands()
	{
		string log = Log(false, () => {
			foreach (string click in new[] { "LOSE", "CONFIRM", "T_SET", "ESCAPE", "no" }) {
				// Each click must end back at command input once the holds are cleared. For
				// example, ESCAPE followed by no declines the retreat.
				Assert.True(Click(click) && Next());
				Assert.Equal(BattleControl.BattleProc.コマンド入力, BattleHost.control.battleProc);
			}
			Assert.Equal(HDDataSetDef.NULL, BattleHost.calc.battleDivision[0].tactics.id);
			Click("ESCAPE");
			Click("yes");
			PlayOut();
		});
		UserData user = GameDatas.Instance.userData;
		AssertInOrder(log, "[view] tactics powered=1 level=1 id=TC", "unknown click: LOSE", "師団確認", "[view] file=unit_m9500", "戦術設定", "[view] tactics powered=0 level=0 id= ",
			"戦場から撤退しますか？", "Dialog answer No", "Dialog answer Yes", "報酬スキル効果", "最終戦果表示");
		Assert.Equal((int)HDDataSetDef.ENUMRESULT0.LOSE_ESCAPE, user.gameData.result[0]);
		Assert.Equal(user.Divisions.enemy[0].GetWinings(), user.forceData.resource[(int)RESOURCE.INGOT].now);

		Log(false, () => {
			Click("VICTORY");
			PlayOut();
		});
		user = GameDatas.Instance.userData;
		Assert.Equal((int)HDDataSetDef.ENUMRESULT0.GO_SCOUT, user.gameData.result[0]);
		Assert.Contains("00" + user.itemDatas.Find(i => i.index == 0).name, user.gameData.finalItemList);
		Assert.True(user.forceData.resource[(int)RESOURCE.INGOT].now >= user.Divisions.enemy[0].GetWinings());

		// In auto mode the attack view never shows, but the enemy must still lose HP.
		log = Log(true, PlayOut);
		DivisionData enemy = GameDatas.Instance.userData.Divisions.enemy[0];
		Assert.DoesNotContain("[view] attack", log);
		Assert.True(enemy.HPALL < enemy.HPMAXALL);
		AssertInOrder(log, "ユニット戦闘", "戦闘結果表示", "[view] finalResultEnd", "ルートノードに戻る");
		// the summary shows this battle's merit, as the shown battle does
		int score = GameDatas.Instance.userData.forceData.result[0].score;
		// The spaces on both sides keep, say, score 12 from matching veteran=120.
		Assert.True(score > 0 && log.Contains(" veteran=" + score + " "));
	}

	[Fact]
	public void TestTags()
	{
		// Pairs: a handler to click, then a text its output must contain.
		string[] handlers = { "OnScriptTagTest", "職人ナメとったらアカンで", "OnTrickTagTest", "file=bf0010", "OnTacticsTagTest1", "field powered=1",
			"OnTacticsTagTest2", "field powered=0", "OnAttackTagTest", "panelDef=J009", "OnCounterTagTest", "panelEnv=V007",
			"OnResultTagTest", "resultEnd", "OnFinalTagTest", "finalResultEnd" };
		string log = Log(false, () => {
			for (int i = 0; i < handlers.Length; i += 2) {
				// Cleared before each click, so the following assert proves that this handler set
				// the flag.
				BattleHost.control.waitEndFlag = false;
				Assert.True(Click(handlers[i]) && Next());
				Assert.True(BattleHost.control.waitEndFlag, handlers[i]);
			}
		});
		for (int i = 0; i < handlers.Length; i += 2) {
			// Each pair must appear between its own click echo and the next handler's. For the
			// last pair, the empty string matches at once.
			AssertInOrder(log, "> " + handlers[i], "[view] ", handlers[i + 1], "タグ実行コールバック", i + 2 < handlers.Length ? "> " + handlers[i + 2] : "");
		}
	}
}
