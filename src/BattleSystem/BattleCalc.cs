/*
 * Computes a battle between two divisions and turns each step into text tags for the view.
 * InitBattleCalc must run first: it fills battleDivision from gamedata.battling, player then
 * enemy, and prepares both divisions, and nearly every other method indexes [0] and [1].
 * GetInitiative builds the SPD order that SkillBattleUnit walks one attacker per call, keeping its
 * place in turn. Skill and tactic steps go through ExecSkills, which returns gauge tags only when
 * something changed. CheckResult stores the outcome in gamedata.result[0], which TotalPayment and
 * the result tags read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataSet;
using SkillConfig;
using UnityEngine;

namespace BattleSystem
{
	public class BattleCalc : MonoBehaviour
	{
		public List<DivisionData> battleDivision = new List<DivisionData>();	// [0] player, [1] enemy
		/// <summary>
		/// Opening tags from InitBattleCalc; left empty when it is called with skipTags.
		/// </summary>
		public List<string> tags = new List<string>();
		public bool unLockFlag;
		public bool battleStartFlg;
		public bool unitBattleEndFlg;
		/// <summary>
		/// Sum of the money entries found by AutoSale; InitBattleCalc resets it to 0.
		/// </summary>
		public int saleIngot;
		public int score;
		public GameObject DBtext;
		/// <summary>
		/// Both set by SetTarget; SkillBattleUnit aims enemy attackers at the player slot in
		/// Enemy2PlayerTarget while it is alive.
		/// </summary>
		public int Player2EnemyTarget;
		public int Enemy2PlayerTarget;

		private List<int> order = new List<int>();	// side*10+slot, in SPD order
		/// <summary>
		/// Index in order where the search for the next attacker starts; GetInitiative resets it to
		/// 0.
		/// </summary>
		private int turn;
		/// <summary>
		/// One flag per side, so each side's tactic fires at most once until GetInitiative clears
		/// them.
		/// </summary>
		private bool[] tacticsFired = new bool[2];
		/// <summary>
		/// Set by PreScriptEvent when it produced any tags; PostScriptEvent gives nothing while it
		/// is false.
		/// </summary>
		private bool scriptPlayed;

		/// <summary>
		/// Read through the singleton on every use, so it follows whatever userData is current.
		/// </summary>
		private GameData gamedata {
			get { return GameDatas.Instance.userData.gameData; }
		}

		void Start() {
			battleStartFlg = true;
		}

		/// <summary>
		/// Clears the per-battle counters and flags; skipTags drops only the opening tag list, not
		/// the division setup.
		/// </summary>
		public void InitBattleCalc( bool skipTags ) {
			UserData ud = GameDatas.Instance.userData;
			battleDivision = new List<DivisionData> { ud.Divisions.player[gamedata.battling[0]], ud.Divisions.enemy[gamedata.battling[1]] };
			tags = new List<string>();
			unLockFlag = unitBattleEndFlg = scriptPlayed = false;
			saleIngot = score = 0;
			// Every division runs the same preparation steps in this order; SetTarget follows the
			// loop because it reads both prepared divisions.
			foreach ( DivisionData d in battleDivision ) {
				d.BackUpDivs();
				d.CreateBattle();
				d.InitBattle();
				d.SetBattleHPAll();
				d.BTL_TrickInit();
				d.TrickAbilityInit();
				d.SetG001005();
				d.SetJ001007();
				d.InitDividsionField();
			}
			SetTarget();
			// Tag order: player units, enemy units, the time tag for the current round, the
			// gauges, then the field corrections.
			if ( !skipTags ) {
				tags.AddRange(battleDivision[0].TagMake(Enemy2PlayerTarget, 0));
				tags.AddRange(battleDivision[1].TagMake(Player2EnemyTarget, 0));
				tags.Add(gamedata.weekTime.GetTag(gamedata.battleRound));
				tags.AddRange(SetUpDate(false));
				tags.AddRange(SetField());
			}
		}

		/// <summary>
		/// Each side's target is resolved by the opposing division from the other side's target
		/// field.
		/// </summary>
		public void SetTarget() {
			Player2EnemyTarget = battleDivision[1].GetTarget(battleDivision[0].target);
			Enemy2PlayerTarget = battleDivision[0].GetTarget(battleDivision[1].target);
		}

		// A held tactic's skills are armed only while it fires (FireTactics), so the round's skill runs leave them out.
		public void InitTactics() {
			foreach ( DivisionData d in battleDivision ) {
				d.DelTactics(d.tactics.user, d.tactics.id);
			}
		}

		public void BackUpHpNow() {
			battleDivision[0].BTL_BackUpHPNowAll();
			battleDivision[1].BTL_BackUpHPNowAll();
		}

		/// <summary>
		/// Codes each living unit as side*10+slot, so the code assumes at most ten slots per
		/// division; enemy slot 3 becomes 13.
		/// </summary>
		public void GetInitiative() {
			order = new List<int>();
			for ( int i = 0; i < 2 * HDDataSetDef.DIVISIONDATA_DIVS; i++ ) {
				if ( battleDivision[i / HDDataSetDef.DIVISIONDATA_DIVS].CheckAlive(i % HDDataSetDef.DIVISIONDATA_DIVS) ) {
					order.Add(i / HDDataSetDef.DIVISIONDATA_DIVS * 10 + i % HDDataSetDef.DIVISIONDATA_DIVS);
				}
			}
			// OrderByDescending is stable, so units with equal SPD keep player-first, slot order.
			order = order.OrderByDescending(o => UnitOf(o).SPD).ToList();
			turn = 0;
			tacticsFired = new bool[2];
			// With no living unit at all the unit phase ends at once.
			unitBattleEndFlg = order.Count == 0;
			unLockFlag = false;
		}

		public void BTL_InitCalcL1M1N1() {
			battleDivision[0].BTL_InitCalcL1M1N1();
			battleDivision[1].BTL_InitCalcL1M1N1();
		}

		public void BTL_InitCalcCE() {
			battleDivision[0].BTL_InitCalcCE();
			battleDivision[1].BTL_InitCalcCE();
		}

		public void SkillBattlePay() {
			battleDivision[0].SkillBattlePay();
		}

		// Money entries are cashed; every other item is kept.
		public void AutoSale( List<string> items ) {
			foreach ( string s in items ) {
				// Entries look like "11" + INGOT + ";" + amount; the amount after the first ';' is
				// added, so an entry ending ";250" adds 250, and int.Parse throws on a non-integer
				// amount.
				if ( s.StartsWith("11" + RESOURCE.INGOT + ";") ) {
					saleIngot += int.Parse(s.Substring(s.IndexOf(';') + 1));
				}
			}
		}

		/// <summary>
		/// A defined enum value is stored as is; any other falls through the chain, where an enemy
		/// wipe-out is checked before the player's, so if both are wiped out the enemy case wins.
		/// </summary>
		public bool CheckResult( HDDataSetDef.ENUMRESULT0 result ) {
			DivisionData p = battleDivision[0], e = battleDivision[1];
			int r = Enum.IsDefined(typeof(HDDataSetDef.ENUMRESULT0), result) ? (int)result
				: e.CheckAllDeath() ? (int)HDDataSetDef.ENUMRESULT0.GO_SCOUT
				: p.CheckAllDeath() ? (int)HDDataSetDef.ENUMRESULT0.LOSE
				: (long)p.HPALL * e.HPMAXALL > (long)e.HPALL * p.HPMAXALL ? (int)HDDataSetDef.ENUMRESULT0.WIN_ESCAPE
				: (int)HDDataSetDef.ENUMRESULT0.LOSE;
			gamedata.result[0] = r;
			// True for a negative stored value, the case TotalPayment pays rewards for.
			return r < 0;
		}

		public bool CheckAllDeath() {
			return battleDivision[0].CheckAllDeath() || battleDivision[1].CheckAllDeath();
		}

		// On a win: junk from the defeated enemies' cost, ingot from the spoils skills (R005); [4] counts the defeated. Paid into the force's resources.
		public List<int> TotalPayment() {
			// Five counters: [0]..[3] indexed by RESOURCE and [4] the number of defeated units.
			List<int> r = new List<int>(new int[5]);
			if ( gamedata.result[0] < 0 ) {
				for ( int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++ ) {
					if ( battleDivision[1].CheckDeath(i) ) {
						r[(int)RESOURCE.JUNK] += battleDivision[1].unit[i].cost;
						r[4]++;
					}
				}
				r[(int)RESOURCE.INGOT] += battleDivision[0].SkillR005ExecCalc();
			}
			// Runs on every outcome, but without a win all four counters are still 0.
			for ( int i = 0; i < 4; i++ ) {
				GameDatas.Instance.userData.forceData.resource[i].now += r[i];
			}
			return r;
		}

		// The tricks lend their abilities, whose HP the battle HP then takes in.
		public List<string> SetTrickTag() {
			List<string> ret = battleDivision[0].BTL_TrickSkillExecCalc(battleDivision[1], SkillBase.SkillTiming.ラウンド);
			ret.AddRange(battleDivision[1].BTL_TrickSkillExecCalc(battleDivision[0], SkillBase.SkillTiming.ラウンド));
			battleDivision[0].SetBattleHPAll();
			battleDivision[1].SetBattleHPAll();
			return ret;
		}

		public List<string> SkillBattleStart() {
			// The player's skills run against the enemy before the enemy's run against the player;
			// SkillBattleContinuation does the same.
			return ExecSkills(() => {
				battleDivision[0].AllTimingSkillExecCalc(battleDivision[1]);
				battleDivision[1].AllTimingSkillExecCalc(battleDivision[0]);
			});
		}

		/// <summary>
		/// The event is marked as seen even when no script rows exist for it.
		/// </summary>
		public List<string> PreScriptEvent( int script ) {
			List<string> ret = ScriptTags(script, 0);
			gamedata.scriptEvents[script] = true;
			scriptPlayed = ret.Count > 0;
			return ret;
		}

		// The talk after the battle follows only a talk played before it: timing 1 after a win, 2 otherwise.
		public List<string> PostScriptEvent( int script, bool result ) {
			return scriptPlayed ? ScriptTags(script, result ? 1 : 2) : new List<string>();
		}

		/// <summary>
		/// Tactics timings 0, 1 and 2 fire at these three phases respectively.
		/// </summary>
		public List<string> SkillBattleTactics2() { return FireTactics(0); }
		public List<string> SkillBattleTactics3() { return FireTactics(1); }
		public List<string> SkillBattleTactics4() { return FireTactics(2); }

		// The next living unit in SPD order attacks; damage is its POW against the target's DEF, each scaled by its side's tactics.
		public List<string> SkillBattleUnit() {
			List<string> ret = new List<string>();
			// Searching from turn skips units that already acted this round and units that died
			// since the order was made.
			int o = order.FindIndex(turn, a => Alive(a));
			if ( o > -1 && battleDivision[0].CheckAlive() > 0 && battleDivision[1].CheckAlive() > 0 ) {
				int s = order[o] / 10, slot = order[o] % 10;
				DivisionData att = battleDivision[s], def = battleDivision[1 - s];
				UnitData a = att.unit[slot];
				// A dead wanted slot is replaced by -1 before SetSelectTarget picks the targets.
				int want = s == 0 ? att.battle.selectTarget : Enemy2PlayerTarget;
				DivisionData divTo;
				List<UnitData> unitTo;
				int t = att.SetSelectTarget(slot, def, def.CheckAlive(want) ? want : -1, out divTo, out unitTo);
				// Tags code a unit as side digit followed by slot, so the target side is found by
				// comparing the division reference.
				int side = divTo == battleDivision[0] ? 0 : 1;
				ret.Add("attack unit=" + s + slot + " status=" + Status(a) + " target=" + side + t);
				List<DataSet.Double> ca = att.GetTacricsCorrection(), cd = divTo.GetTacricsCorrection();
				foreach ( UnitData u in unitTo ) {
					int idx = divTo.GetDivsIndex(u.index);
					if ( !divTo.CheckAlive(idx) ) {
						continue;
					}
					// Damage is at least 1: POW 50 with ca[0] 1.2 against DEF 30 with cd[1] 1.0
					// gives 60 - 30 = 30, while a DEF that outweighs the attack still deals 1.
					int dmg = Math.Max(1, (int)(a.POW * ca[0] - u.DEF * cd[1]));
					divTo.SubHP(idx, dmg);
					a.ranking.attack += dmg;
					// The target was alive before this hit, so death now counts as a kill for the
					// attacker.
					if ( u.DEATH ) {
						a.ranking.kill++;
					}
					ret.Add("defend unit=" + side + idx + " status=" + Status(u) + " damage=" + dmg);
				}
				ret.AddRange(SetUpDate(false));
				ret.Add("delete");
				// The next call starts searching after this attacker.
				turn = o + 1;
			}
			// Recomputed even when nobody attacked; the phase ends once no living unit remains at
			// or after turn.
			unitBattleEndFlg = order.FindIndex(turn, a => Alive(a)) < 0;
			return ret;
		}

		public List<string> SkillBattleContinuation() {
			return ExecSkills(() => {
				battleDivision[0].AllTimingSkillExecCalc(battleDivision[1]);
				battleDivision[1].AllTimingSkillExecCalc(battleDivision[0]);
			});
		}

		public List<string> SetRoundUp() {
			// Rounds left count down, time moves on, and the tag shows the new state.
			gamedata.battleRound--;
			gamedata.weekTime.IncTime();
			return new List<string> { gamedata.weekTime.GetTag(gamedata.battleRound) };
		}

		public List<string> TagEncountResult() {
			List<string> ret = new List<string>(battleDivision[0].TagMake(-1, 0));
			ret.AddRange(battleDivision[1].TagMake(-1, 0));
			ret.AddRange(SetUpDate(false));
			return ret;
		}

		// difference: remaining HP % of each side; barrier against the side's max HP; force against its tactic's cost.
		public IEnumerable<string> SetUpDate( bool cutin ) {
			string c = cutin ? " cutin" : HDDataSetDef.NULL;
			List<string> ret = new List<string> { "difference value=" + HpRate(battleDivision[0]) + "/" + HpRate(battleDivision[1]) + c };
			for ( int i = 0; i < 2; i++ ) {
				DivisionData d = battleDivision[i];
				// When the division's tactic id is not found, force is shown against a cost of 0.
				TacticsDataSet tds = GameDatas.Instance.userData.tacticsDatas.Find(a => a.id == d.tactics.id);
				ret.Add("barrier powered=" + i + " value=" + d.barrier + "/" + d.HPMAXALL + c);
				ret.Add("walls powered=" + i + " value=" + d.wall + "/" + HDDataSetDef.MAXWALL + c);
				ret.Add("force powered=" + i + " value=" + d.force + "/" + ( tds == null ? 0 : tds.cost ) + c);
			}
			return ret;
		}

		public IEnumerable<string> SetField() {
			List<string> ret = new List<string>();
			for ( int i = 0; i < 2; i++ ) {
				List<DataSet.Double> c = battleDivision[i].GetTacricsCorrection();
				// Corrections are shown as percent offsets: 1.15 gives 15 and 0.9 gives -10.
				ret.Add("field powered=" + i + " pow=" + (int)Math.Round(c[0] * 100d - 100d) + " def=" + (int)Math.Round(c[1] * 100d - 100d));
			}
			return ret;
		}

		public IEnumerable<string> TagDivisionInfo() {
			List<string> ret = new List<string>(battleDivision[0].TagMake(Enemy2PlayerTarget, 0));
			ret.AddRange(battleDivision[1].TagMake(Player2EnemyTarget, 0));
			ret.AddRange(SetUpDate(false));
			ret.AddRange(SetField());
			ret.Add("modal");
			// BattleView holds its cue at this tag until WaitReleaser, since "pause" sets no time
			// limit.
			ret.Add("waitunlock pause");
			ret.Add("delete");
			return ret;
		}

		public IEnumerable<string> TagTacticsDelete() {
			// A MYSIDE tactics tag at level 0 whose id and skill are HDDataSetDef.NULL.
			TacticsCode tac = new TacticsCode();
			tac.powered = (int)HDDataSetDef.ENUMPOWEREDTACTICS.MYSIDE;
			tac.id = tac.skill = HDDataSetDef.NULL;
			return new List<string> { tac.Encode() };
		}

		// One medallion entry per kind of enemy unit defeated.
		public IEnumerable<string> CheckMedallion() {
			DivisionData e = battleDivision[1];
			// Groups dead slots by unit name: two dead units of the same name give one entry
			// ending ";2".
			return Enumerable.Range(0, HDDataSetDef.DIVISIONDATA_DIVS).Where(i => e.CheckDeath(i)).GroupBy(i => e.unit[i].unitDatas.name)
				.Select(g => "11" + g.Key + ";" + g.Count()).ToList();
		}

		// Wiping out the enemy division pays its units' pay as money.
		public IEnumerable<string> CheckCrushMoney() {
			DivisionData e = battleDivision[1];
			List<string> ret = new List<string>();
			if ( e.CheckAllDeath() ) {
				// Same entry form as the money entries AutoSale cashes; pay is summed over every
				// occupied slot.
				ret.Add("11" + RESOURCE.INGOT + ";" + Enumerable.Range(0, HDDataSetDef.DIVISIONDATA_DIVS).Where(i => e.CheckUnit(i)).Sum(i => e.unit[i].unitDatas.pay));
			}
			return ret;
		}

		public string TagDivisionResult() {
			DivisionData p = battleDivision[0], e = battleDivision[1];
			int r = gamedata.result[0];
			// The first matching case picks the text, in this order: LOSE_ESCAPE, player wiped
			// out, a non-negative result, enemy wiped out with p.CheckDeath() at 0, and any other
			// case.
			string text = r == (int)HDDataSetDef.ENUMRESULT0.LOSE_ESCAPE ? "撤退" : p.CheckAllDeath() ? "全滅"
				: r >= 0 ? "敗北" : e.CheckAllDeath() && p.CheckDeath() == 0 ? "完勝" : "勝利";
			return "makeDivisionResult number=" + ( p.index + 1 ) + " enemysIcon=" + Icons(e) + " playerIcon=" + Icons(p)
				+ " hp=" + p.HPALL + "/" + p.HPMAXALL + " veteran=" + score + " damage=" + ( e.HPMAXALL - e.HPALL )
				+ " resultText=" + text + " resultLog=" + Battles();
		}

		public string TagGetItem( List<string> items ) {
			// HDDataSetDef.NULL entries are left out and the rest joined with "/".
			return "makeGetItem gets=" + string.Join("/", items.Where(s => s != HDDataSetDef.NULL));
		}

		public string TagViewUnit() {
			DivisionData p = battleDivision[0];
			// Shows the leader when its slot holds a unit, otherwise the first slot whose divs
			// entry is above NONINDEX.
			int i = p.CheckUnit(p.leader) ? p.leader : Array.FindIndex(p.divs, x => x > HDDataSetDef.NONINDEX);
			UnitData u = p.unit[i];
			return "makeViewUnit file=" + u.unitDatas.image1[0] + " name=" + u.unique + " script=" + u.unitDatas.winComm[CoreSystem.TextResource.IndexMode];
		}

		public string TagResult( int exp, int winings, int saleIngot, List<int> reward, List<int> result ) {
			DivisionData p = battleDivision[0], e = battleDivision[1];
			UserData ud = GameDatas.Instance.userData;
			return "result battles=" + Battles() + " view=" + gamedata.result[0] + " damages=" + ( e.HPMAXALL - e.HPALL ) + "/" + ( p.HPMAXALL - p.HPALL )
				+ " exp=" + exp + " gold=" + winings + "/" + saleIngot + " score=" + score + "/" + ud.forceData.result[gamedata.chapter].score
				+ " reward=" + string.Join("/", reward.Take(4));
		}

		public string SetFinalResult( List<int> rewards ) {
			// rewards needs at least six entries: the first four listed, [4] and [5] as totals.
			return "finalResult reward=" + string.Join("/", rewards.Take(4)) + " totals=" + rewards[4] + "/" + rewards[5];
		}

		/// <summary>
		/// Decodes the order code: 13 is slot 3 of side 1, the enemy.
		/// </summary>
		private UnitData UnitOf( int o ) {
			return battleDivision[o / 10].unit[o % 10];
		}

		private bool Alive( int o ) {
			return battleDivision[o / 10].CheckAlive(o % 10);
		}

		private static string Status( UnitData u ) {
			return u.HP + "/" + u.MAXHP + "/" + u.POW + "/" + u.DEF + "/" + u.SPD + "/" + u.WIS;
		}

		private static string HpRate( DivisionData d ) {
			// Percent with two decimals in the invariant culture: 45 HP of 60 gives "75.00".
			return ( d.HPALL * 100f / d.HPMAXALL ).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		}

		private static string Icons( DivisionData d ) {
			// Empty slots give HDDataSetDef.NULL and dead units get "*" after their image.
			return string.Join("/", Enumerable.Range(0, HDDataSetDef.DIVISIONDATA_DIVS).Select(i => !d.CheckUnit(i) ? HDDataSetDef.NULL
				: d.unit[i].unitDatas.image1[0] + ( d.unit[i].DEATH ? "*" : HDDataSetDef.NULL )));
		}

		private string Battles() {
			DivisionData e = battleDivision[1];
			FieldMapSaveSet map = GameDatas.Instance.userData.fieldMap;
			// The base name comes from the enemy's map position, or HDDataSetDef.NULL when there
			// is no map or the position is not above NONPOSITION.
			return battleDivision[0].unique + "/" + e.unique + "/" + ( map != null && e.position > HDDataSetDef.NONPOSITION ? map.mapBase[e.position].name : HDDataSetDef.NULL );
		}

		// Runs skills on fresh D/Q counters, applies the counters, and gives the update tags when anything changed.
		private List<string> ExecSkills( Action run ) {
			// Snapshot taken before the counters are cleared, so a change made by run shows as a
			// difference.
			List<string> before = SetUpDate(false).ToList();
			foreach ( DivisionData d in battleDivision ) {
				d.battle.CalcD001 = d.battle.CalcD002 = d.battle.CalcD003 = d.battle.CalcD004 = d.battle.CalcQ001 = d.battle.CalcQ002 = 0;
			}
			run();
			// ExecSkillD applies the D counters the skills raised.
			battleDivision[0].ExecSkillD();
			battleDivision[1].ExecSkillD();
			List<string> after = SetUpDate(false).ToList();
			// Both snapshots use cutin false, so they compare as equal when nothing changed;
			// otherwise the new tags get " cutin".
			return before.SequenceEqual(after) ? new List<string>() : after.ConvertAll(t => t + " cutin");
		}

		// A held tactic of this timing fires once a round when its division's force covers the cost, which it spends.
		// Each effect's skill runs on its targets; the Q counters it raises give the damage to the enemy targets.
		private List<string> FireTactics( int timing ) {
			List<string> ret = new List<string>();
			for ( int s = 0; s < 2; s++ ) {
				DivisionData d = battleDivision[s], e = battleDivision[1 - s];
				TacticalData td = d.tactics;
				TacticsDataSet tds = GameDatas.Instance.userData.tacticsDatas.Find(a => a.id == td.id);
				// Skipped when the tactic is unknown, of another timing, already fired, its user
				// is dead, the enemy has no living unit, or force is short of the cost.
				if ( tds == null || td.timing != timing || tacticsFired[s] || !d.CheckAlive(td.user) || e.CheckAlive() == 0 || d.force < tds.cost ) {
					continue;
				}
				// The cost is spent and the side marked before any effect runs.
				d.force -= tds.cost;
				tacticsFired[s] = true;
				d.SetTactics(e, -1);
				UnitData user = d.unit[td.user];
				ret.Add("attack unit=" + s + td.user + " status=" + Status(user) + " cutin=unit/" + user.unitDatas.image1[0] + "//" + tds.name);
				ret.AddRange(ExecSkills(() => {
					foreach ( Effect ef in tds.effect ) {
						if ( ef == null || ef.id == HDDataSetDef.NULL || e.CheckAlive() == 0 ) {
							continue;
						}
						DivisionData divTo;
						List<UnitData> unitTo;
						d.SetSelectTarget(e, ef.target, td.user, -1, out divTo, out unitTo, (SkillBase.SkillTiming)( timing == 0 ? 256 : timing == 1 ? 512 : 1024 ));
						user.skills.skills.BattleSkillExecCalc(ef.id, d, divTo, user, unitTo);
						// Only effects aimed at the enemy division give damage; the Q counters are
						// then cleared so the next effect starts from 0.
						int dmg = divTo == e ? e.ExecSkillQ() : 0;
						e.battle.CalcQ001 = e.battle.CalcQ002 = 0;
						foreach ( UnitData u in unitTo ) {
							int idx = e.GetDivsIndex(u.index);
							// Every living target takes the same damage; dead ones and zero damage
							// are skipped.
							if ( dmg > 0 && e.CheckAlive(idx) ) {
								e.SubHP(idx, dmg);
								ret.Add("defend unit=" + ( 1 - s ) + idx + " status=" + Status(u) + " damage=" + dmg + " cutin");
							}
						}
					}
				}));
				// The tactic's skills are removed again after firing, as InitTactics does for held
				// ones.
				d.DelTactics(td.user, td.id);
				ret.AddRange(SetField().Select(f => f + " cutin"));
				ret.Add("delete");
				// A tactic that is not permanent is cleared after one use.
				if ( !td.permanency ) {
					d.ClearTacticsData();
				}
			}
			return ret;
		}

		private List<string> ScriptTags( int script, int timing ) {
			// Each matching row gives a script tag, a hold until the next button, and scriptEnd;
			// only the last row's tag ends with " end".
			List<ScriptDataSet> rows = BinaryLoad.ReadDataSet<ScriptDataSet>().FindAll(a => a.script == script && a.timing == timing);
			List<string> ret = new List<string>();
			for ( int i = 0; i < rows.Count; i++ ) {
				ret.Add("script side=" + rows[i].side + " name=" + rows[i].name + " image=" + rows[i].image + " lines=" + rows[i].lines + ( i == rows.Count - 1 ? " end" : HDDataSetDef.NULL ));
				ret.Add("waitunlock pause");
				ret.Add("scriptEnd");
			}
			return ret;
		}
	}
}
