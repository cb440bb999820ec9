using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BattleSystem;
using CoreSystem;
using DataSet;
using RootManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	// The battle scene as the engine and the field map around it run it; tests drive it the same way.
	public static class BattleHost
	{
		public static BattleControl control;
		public static BattleView view;
		public static BattleUiHandler ui;
		public static BattleCalc calc;
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static int roots;
		private static bool summary;
		// The command buttons: the modes that BattleControl's command input acts on.
		private static readonly string[] buttons = { "BATTLE_START", "VICTORY", "ESCAPE", "CONFIRM", "T_SET", "T_CANCEL", "T_RESET" };

		public static int Run(TextReader input, bool auto)
		{
			Setup(auto);
			Open();
			bool going = Frames();
			string line;
			while (going && (line = input.ReadLine()) != null) {
				if (line.Trim().Length > 0) {
					Click(line.Trim());
					going = Frames();
				}
			}
			Console.WriteLine(going ? "host: end of input" : "host: left the battle scene");
			return 0;
		}

		// A new game with one battle: the m9500.. roster units against the first division of DivisionDataSet_0.
		public static void Setup(bool auto)
		{
			GameDatas.Instance.userData = new UserData();
			UserData user = GameDatas.Instance.userData;
			DivisionData player = user.Divisions.player[0];
			player.index = 0;
			player.unique = "第一師団";
			for (int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
				player.SetUnitPlayer(i, user.UnitData.player.Find(u => u.id == "m950" + i));
			}
			player.SetLeader(0);
			DivisionData enemy = new DivisionData(BinaryLoad.ReadDataSet<DivisionDataSet>("DivisionDataSet_0")[0]);
			user.Divisions.enemy.Add(enemy);
			user.Divisions.CreateEnemyUnits(user.Divisions.enemy, user.UnitData.enemy);
			GameData.BattleSettingData setting = new GameData.BattleSettingData();
			setting.battling[0] = 0;
			setting.battling[1] = user.Divisions.enemy.Count - 1;
			setting.mapBase = user.fieldMap.mapBase.FindIndex(b => b.dominion == enemy.dominion);
			setting.result[1] = auto ? 1 : 0;
			enemy.position = setting.mapBase;
			user.gameData.battleSettingData.Add(setting);
			roots = RootManager.rootCount;
			summary = false;
		}

		// Loads the battle scene: the earlier screen hands it the current setting, then its objects are made, started and opened.
		public static void Open()
		{
			objects.ForEach(o => o.SetActive(false));
			objects.Clear();
			SceneManager.loadedScene = null;
			GameData gd = GameDatas.Instance.userData.gameData;
			if (gd.battleSettingData.Count > 0) {
				gd.battleSettingData[0].battling.CopyTo(gd.battling, 0);
				gd.battleSettingData[0].result.CopyTo(gd.result, 0);
			}
			control = Make("BattleControl").AddComponent<BattleControl>();
			view = Make("BattleView").AddComponent<BattleView>();
			ui = Make("BattleUiHandler").AddComponent<BattleUiHandler>();
			calc = Make("BattleCalc").AddComponent<BattleCalc>();
			calc.DBtext = Make("DBtext");
			control.bc = calc;
			control.debugWindow = Make("debugWindow");
			control.debugCanvas = Make("debugCanvas");
			GameObject wait = Make("WaitButton");
			control.WaitButton = wait.AddComponent<Button>();
			wait.AddComponent<Image>();
			typeof(BattleControl).GetField("m_ViewBase", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, view);
			typeof(BattleControl).GetField("m_battleUiHandler", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, ui);
			MonoBehaviour.Step();
			control.OnAddModal();
		}

		private static GameObject Make(string name)
		{
			GameObject o = new GameObject(name);
			objects.Add(o);
			return o;
		}

		// One click: a command button, the next button, a dialog answer or a debug button.
		public static void Click(string line)
		{
			Debug.Log("> " + line);
			MethodInfo handler = typeof(BattleControl).GetMethod(line, new[] { typeof(coreButtonEventData) });
			if (line == "next") {
				control.OnNext();
			} else if (line == "yes" || line == "no") {
				control.dialogcontrol.Answer(line == "yes");
			} else if (Array.IndexOf(buttons, line) > -1) {
				if (ui.interactive) {
					ui.commandMode = (int)Enum.Parse(typeof(HDDataSetDef.ENUMMODE1), line);
				} else {
					Debug.Log("buttons are not interactive");
				}
			} else if (handler != null) {
				handler.Invoke(control, new object[] { null });
			} else {
				Debug.Log("unknown click: " + line);
			}
		}

		// Runs frames until the scene waits for a click; false once the game has left the battle scene.
		public static bool Frames()
		{
			GameData gd = GameDatas.Instance.userData.gameData;
			for (int n = 0; n < 5000; n++) {
				if (SceneManager.loadedScene == "BattleScene") {
					Open();
				} else if (SceneManager.loadedScene != null) {
					return false;
				} else if (RootManager.rootCount > roots) {
					roots = RootManager.rootCount;
					// Back on the field map: it takes in the settings, then shows the battles' final summary once.
					if (summary || gd.finalViewList.Count == 0) {
						return false;
					}
					summary = true;
					gd.battleSettingData.Clear();
					Open();
				} else if (Waiting()) {
					return true;
				}
				MonoBehaviour.Step();
			}
			return true;
		}

		public static bool Waiting()
		{
			return view.holding || !view.playing && control.procWaitSwitch == 1 && ui.commandMode == (int)HDDataSetDef.ENUMMODE1.WAITE;
		}
	}
}
