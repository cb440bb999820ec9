/*
 * Exercises DivisionData through xUnit facts that each start from a new UserData placed in the
 * shared GameDatas instance. NewGame must run before PlayerDivision or EnemyDivision, because both
 * read that instance. PlayerDivision fills the first player division from the roster by id.
 * EnemyDivision loads a sheet row and creates units for every enemy division. The facts cover
 * roster editing, enemy reinforcement and invasion counters, targeting and damage, experience and
 * tag text, attack patterns and field counters, tactics, and trick skills, each checked against
 * concrete values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataSet;
using SkillConfig;
using Xunit;

public class DivisionTests
{
	/// <summary>
	/// Replacing userData keeps one fact's state from leaking into the next; difficulty 1 is the
	/// baseline that a later fact raises to 2.
	/// </summary>
	private static UserData NewGame()
	{
		UserData ud = GameDatas.Instance.userData = new UserData();
		ud.gameData.difficulty = 1;
		return ud;
	}

	/// <summary>
	/// Matches the id exactly in the player roster; Find returns null when no unit has that id.
	/// </summary>
	private static UnitData P(string id)
	{
		return GameDatas.Instance.userData.UnitData.player.Find(u => u.id == id);
	}

	// m9500..m9505 in slots 0..5, m9500 leading
	private static DivisionData PlayerDivision()
	{
		// Reuses the existing first player division rather than a new object, so
		// ud.Divisions.player[0] and the returned value are the same instance.
		DivisionData d = GameDatas.Instance.userData.Divisions.player[0];
		d.index = 0;
		for (int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++)
		{
			d.SetUnitPlayer(i, P("m950" + i));
		}
		d.SetLeader(0);
		return d;
	}

	private static DivisionData EnemyDivision(int index)
	{
		UserData ud = GameDatas.Instance.userData;
		// The division is added to the enemy list before CreateEnemyUnits runs over the whole
		// list, so loading a second row also remakes the first division's units.
		DivisionData e = new DivisionData(BinaryLoad.ReadDataSet<DivisionDataSet>("DivisionDataSet_0")[index]);
		ud.Divisions.enemy.Add(e);
		ud.Divisions.CreateEnemyUnits(ud.Divisions.enemy, ud.UnitData.enemy);
		return e;
	}

	[Fact]
	public void DivisionRoster()
	{
		UserData ud = NewGame();
		// Flags[154] is set before any roster edit and left unchanged for the rest of the fact.
		ud.Flags[154] = 1;
		UnitData a = P("m9500"), b = P("m9501"), c = P("m9502");
		DivisionData d = ud.Divisions.player[0];
		d.index = 0;
		d.SetUnitPlayer(0, a);
		d.SetUnit(1, b.index);
		// Index 999 matches no unit, so slot 2 stays at -1 instead of taking a unit.
		d.SetUnit(2, 999);
		Assert.Equal(new[] { a.index, b.index, -1 }, d.divs.Take(3));
		// Placing a unit records the division in division and the slot in location: a goes to 0/0
		// and b to 0/1.
		Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { a.division, b.division, a.location, b.location });
		d.force = 400;
		d.SetLeader(0);
		// Choosing a leader costs FORCEEXCHANGELEADER from force (400 minus it here) and copies
		// the leader's tricks into the division.
		Assert.Equal(400 - HDDataSetDef.FORCEEXCHANGELEADER, d.force);
		Assert.Equal(a.trick.Select(t => t.id), d.trick.Select(t => t.id));
		// the leader's skills are tagged with the player's side, as the other units' are
		Assert.Equal(new[] { 0 }, a.skills.skills.list.Select(s => s.dominion).Distinct());

		DivisionData e = new DivisionData();
		e.index = 1;
		ud.Divisions.player.Add(e);
		e.SetUnitPlayer(0, c);
		e.SetLeader(0);
		// Moving c from division e into slot 1 with SetUnitPlayerEx leaves b reading division 0,
		// location 0, while e keeps leader 0.
		d.SetUnitPlayerEx(1, c);
		Assert.Equal(new[] { c.index, 1, 0, 0 }, new[] { d.divs[1], b.division, b.location, e.leader });

		// The leader index follows its unit through the swap: a was leader at slot 0 and ends at
		// slot 1.
		d.ExchangeUnit(0, 1);
		Assert.Equal(new[] { c.index, a.index, 1 }, new[] { d.divs[0], d.divs[1], d.leader });
		// Every occupied slot moves two places right (c 0→2, a 1→3), and both the leader and
		// a.location become 3.
		d.ShiftDivs(2);
		Assert.Equal(new[] { -1, -1, c.index, a.index, -1, -1, 3, 3 }, d.divs.Concat(new[] { d.leader, a.location }));

		d.SetStandby(2);
		Assert.True(d.IsStandby() && d.GetStandby(2) && d.GetStandby() == 2);
		d.ClearStandby();
		Assert.False(d.IsStandby());
		// The status total is the element-wise sum over the occupied slots, here only a and c.
		Assert.Equal(a.GetStatus().Zip(c.GetStatus(), (x, y) => x + y), d.GetStatusAll());

		// The copy has its own divs array: clearing slot 2 in d leaves k's slot 2 holding c.
		DivisionData k = new DivisionData(d);
		d.divs[2] = -1;
		Assert.Equal(c.index, k.divs[2]);
		Assert.Equal(d.trick.Select(t => t.id), k.trick.Select(t => t.id));
		d.divs[2] = c.index;

		// RemoveUnit returns the removed index; taking the leader's slot 3 moves leader to slot 2,
		// where c sits. A second removal of slot 2 returns -1. With no units left, leader is -1,
		// CheckUnit is 0, a.division is -1 and force drops to MINFORCE.
		Assert.Equal(new[] { a.index, 2 }, new[] { d.RemoveUnit(3), d.leader });
		Assert.Equal(new[] { c.index, -1 }, new[] { d.RemoveUnit(2), d.RemoveUnit(2) });
		Assert.Equal(new[] { 0, -1, 0, -1, HDDataSetDef.MINFORCE }, new[] { d.index, d.leader, d.CheckUnit(), a.division, d.force });
	}

	[Fact]
	public void EnemyDivision_FromSheet_ReentersAndInvades()
	{
		UserData ud = NewGame();
		DivisionData en = EnemyDivision(0);
		Assert.Equal(new[] { "m9602", "m9600", null, "m9601", null, null }, en.unit.Select(u => u?.id));
		// Each placed enemy unit gets its slot as location and division 0: pairs (0,0), (1,0),
		// (3,0).
		Assert.Equal(new[] { 0, 0, 1, 0, 3, 0 }, en.unit.Where(u => u != null).SelectMany(u => new[] { u.location, u.division }));
		// The first unit comes in at level 2, with POW 5 above its sheet base.
		Assert.Equal(new[] { 2, 5 }, new[] { en.unit[0].level, en.unit[0].POW - en.unit[0].unitDatas.basic.pow });
		DivisionData en1 = EnemyDivision(1);
		Assert.Equal("骸骨兵長", en1.unit[2].unique);
		// made again for both divisions: Set from the sheet record finds the new units
		Assert.Equal(new DivisionData(en.enemyDivision).divs, en.divs);

		DivisionDataSet rec = en1.enemyDivision;
		// The record is cloned before being edited, so the unknown id m9699 empties only en1's
		// slot 0 (-1) and the original record still names m9603.
		en1.enemyDivision = (DivisionDataSet)rec.Clone();
		en1.enemyDivision.divs[0].id = "m9699";
		ud.Divisions.CreateEnemyUnits(new List<DivisionData> { en1 }, ud.UnitData.enemy);
		Assert.Equal(-1, en1.divs[0]);
		Assert.Equal("m9603", rec.divs[0].id);

		ud.gameData.difficulty = 2;
		en.SetStandby(2);
		en.reinforcements = 2;
		// At difficulty 2 in standby 2, each call takes one reinforcement: 2→1→0. After the second
		// call the division is out of standby with progress 100 and force 200.
		en.SubRelocationCounter();
		int counted = en.reinforcements;
		en.SubRelocationCounter();
		Assert.Equal(new[] { 1, 0, 0, 100, 200 }, new[] { counted, en.reinforcements, en.GetStandby(), en.progress, en.force });

		en.position = 3;
		en.progress = 0;
		ud.fieldMap.mapBase[3].AddCrops(en.index);
		en.AddInvasionRate();
		en.enemyDivision.ai = -6;
		// Two AddInvasionRate calls from progress 0 at position 3, the second after ai is set to
		// -6, leave progress at 2.
		en.AddInvasionRate();
		Assert.Equal(2, en.progress);
		en.progress = 100;
		Assert.True(en.CheckMove());
		en.SetStandby(1);
		// In standby 1, CheckMove is false and progress halves from 100 to 50.
		Assert.False(en.CheckMove());
		Assert.Equal(50, en.progress);
	}

	[Fact]
	public void DivisionBattleRules()
	{
		UserData ud = NewGame();
		DivisionData p = PlayerDivision();
		DivisionData e = EnemyDivision(0);
		SkillBase.SkillTiming other = SkillBase.SkillTiming.常時;
		// e: m9602 (leader, cost 12, HP*DEF 500) / m9600 (10, 720) / - / m9601 (15, 1200)
		Assert.Equal(new[] { 0, 3, 0 }, new[] { e.GetTarget((int)HDDataSetDef.ENUMTARGET.リーダー), e.GetTarget((int)HDDataSetDef.ENUMTARGET.コスト), e.GetTarget(0) });
		// a manual selection of an empty slot falls back and is cleared; a living one is kept
		e.SetSelectTargetComand(2);
		Assert.Equal(new[] { 0, -1 }, new[] { e.GetTarget(0), e.GetSelectTarget() });
		e.SetSelectTargetComand(3);
		Assert.Equal(new[] { 3, 3 }, new[] { e.GetTarget(0), e.GetSelectTarget() });
		// Masking with 255 keeps only the low eight bits of target, dropping the manual selection
		// stored above them.
		e.target &= 255;
		Assert.Equal(new[] { 3, 0 }, new[] { e.AttackTarget(2), e.AttackTarget(0) });
		// one living unit is found wherever the random scan starts
		DivisionData one = new DivisionData(p);
		// Clearing five slots from 0 leaves slot 5 as the only occupied one.
		Array.Fill(one.divs, HDDataSetDef.NONINDEX, 0, 5);
		Assert.All(Enumerable.Range(0, 60), i => Assert.Equal(5, one.GetTargetRandom()));

		DivisionData to;
		List<UnitData> units;
		// A single enemy target returns 1, with to set to the enemy division and units holding
		// just slot 1.
		Assert.Equal(1, p.SetSelectTarget(e, "敵軍単体", 0, 1, out to, out units, other));
		Assert.Equal(new object[] { e, e.unit[1] }, new object[] { to }.Concat(units));
		p.SetSelectTarget(e, "敵軍一列", 0, 1, out to, out units, other);
		// The enemy row from slot 1 yields slots 1 then 0.
		Assert.Equal(new[] { e.unit[1], e.unit[0] }, units);
		p.SetSelectTarget(e, "敵軍陣営", 0, 3, out to, out units, other);
		// The enemy camp from slot 3 yields the three occupied slots, starting with 3: 3, 0, 1.
		Assert.Equal(new[] { e.unit[3], e.unit[0], e.unit[1] }, units);
		p.SetSelectTarget(e, "自軍単体", 0, 5, out to, out units, other);
		Assert.Equal(new object[] { p, p.unit[5] }, new object[] { to }.Concat(units));
		p.SetSelectTarget(e, "自軍一列", 0, 4, out to, out units, other);
		// The own row from slot 4 yields 4, then 3 and 5.
		Assert.Equal(new[] { p.unit[4], p.unit[3], p.unit[5] }, units);
		p.SetSelectTarget(e, "自軍全体", 0, -1, out to, out units, other);
		Assert.Equal(6, units.Count);
		// The whole own side gives all six units, starting with the current target.
		Assert.Equal(p.unit[p.GetTarget(p.target)], units[0]);

		UnitData hit = e.unit[3];
		int hp = hit.HP;
		e.barrier = 50;
		// The barrier absorbs damage first, and SubHP returns the part it took. 30 damage against
		// a barrier of 50 leaves HP whole and barrier 20. The next 50 damage uses that 20 and
		// takes 30 HP.
		Assert.Equal(new[] { 30, hp, 20 }, new[] { e.SubHP(3, 30), hit.HP, e.barrier });
		Assert.Equal(new[] { 20, hp - 30, 0 }, new[] { e.SubHP(3, 50), hit.HP, e.barrier });
		e.Sub1HP(3, hp * 2);
		// Sub1HP with twice the current HP stops at 1 instead of 0.
		Assert.Equal(1, hit.HP);

		ud.gameData.roundCount = 0;
		int divExp = 0;
		List<int> unitExp = null;
		Assert.Equal(0, p.GetEXP(e, 3, ref divExp, ref unitExp));
		// Expected exp sums, over occupied enemy slots, (MAXHP - HP) * sqrt(cost), each truncated
		// to int, then divides by 6.
		int exp = e.unit.Where(u => u != null).Sum(u => (int)((u.MAXHP - u.HP) * Math.Sqrt(u.cost))) / 6;
		int before = p.unit[0].exp;
		Assert.Equal(exp, p.GetEXP(e, -2, ref divExp, ref unitExp));
		Assert.Equal(before + unitExp[0], p.unit[0].exp);
		// a unit not above the enemy average gains only up to the next level's limit
		foreach (UnitData u in e.unit.Where(u => u != null)) u.level = 5;
		// With the enemies raised to level 5, exp 249 can gain only 1, stopping at 250.
		p.unit[0].exp = 249;
		p.GetEXP(e, -2, ref divExp, ref unitExp);
		Assert.Equal(new[] { 1, 250 }, new[] { unitExp[0], p.unit[0].exp });

		ud.Flags[132] = 50;
		// 15 is m9601's cost from the comment above. Integer division by 20 comes before the 1.5
		// factor when Flags[132] is 50.
		Assert.Equal((int)(15 * e.unit[3].MAXHP / 20 * 1.5f), e.GetWinings());

		// One tag string per slot; the argument 3 makes slot 3 read target=1, and the empty slot 2
		// uses STRTAGNONE.
		List<string> tags = e.TagMake(3, 1);
		UnitData u0 = e.unit[0];
		Assert.Equal("file=unit_m9602 unit=10 rank=tag_rank1 image=unit_m9602_s name=" + u0.unique + " status=" + string.Join("/", u0.MAXHP, u0.POW, u0.DEF, u0.SPD, u0.WIS)
			+ " job=" + u0.job + " divine=" + string.Join("/", u0.divine.Where(x => x > -1).Select(x => HDDataSetDef.STRDIVINE[x])) + " leader=1 target=0 surprise=1", tags[0]);
		Assert.EndsWith(" leader=0 target=1 surprise=1", tags[3]);
		Assert.StartsWith("file=" + HDDataSetDef.STRTAGNONE + " unit=12 ", tags[2]);
	}

	[Fact]
	public void AttackPatternAndFieldCounters()
	{
		DivisionData d = new DivisionData();
		// def has seven zeros, full flags index 6 and pierce index 2; att(i) has eight entries
		// with a 1 at i, and att(-1) is all zeros.
		List<int> def = new List<int>(new int[7]), full = new List<int> { 0, 0, 0, 0, 0, 0, 1 }, pierce = new List<int> { 0, 0, 1, 0, 0, 0, 0 };
		Func<int, List<int>> att = i => Enumerable.Range(0, 8).Select(j => j == i ? 1 : 0).ToList();
		// No attack gives -1; 7 with full stays 7; 6 with full gives -1 but with def stays 6; 5
		// with pierce becomes 4; 3 with def stays 3.
		Assert.Equal(new[] { -1, 7, -1, 6, 4, 3 }, new[] { d.CheckAttackPatternMode(att(-1), def), d.CheckAttackPatternMode(att(7), full),
			d.CheckAttackPatternMode(att(6), full), d.CheckAttackPatternMode(att(6), def), d.CheckAttackPatternMode(att(5), pierce), d.CheckAttackPatternMode(att(3), def) });

		Assert.Equal(new double[] { 1, 1, 1, 1 }, d.GetTacricsCorrection().Select(x => (double)x));
		d.battle.tacticsStatus[1] = 50;
		// Corrections start at 1, tacticsStatus 50 makes index 1 read 1.5, and ClearTacticsFlg
		// brings it back to 1.
		Assert.Equal(1.5, (double)d.GetTacricsCorrection()[1]);
		d.battle.ClearTacticsFlg();
		Assert.Equal(1, (double)d.GetTacricsCorrection()[1]);

		d.wall = 50;
		d.battle.CalcD001 = 30;
		d.battle.CalcD002 = 5;
		d.battle.CalcD003 = 40;
		// Wall 50 with D001 30, D002 5 and D003 40 becomes wall 25 and barrier 40.
		d.ExecSkillD();
		Assert.Equal(new[] { 25, 40 }, new[] { d.wall, d.barrier });
		d.battle.CalcQ001 = 57;
		d.battle.CalcQ002 = 20;
		int q = d.ExecSkillQ();
		d.battle.CalcQ002 = 80;
		// Q001 57 yields 3 when Q002 is 20 and 0 when it is 80.
		Assert.Equal(new[] { 3, 0 }, new[] { q, d.ExecSkillQ() });
	}

	[Fact]
	public void Tactics_SetSelectClear()
	{
		UserData ud = NewGame();
		DivisionData p = PlayerDivision();
		DivisionData e = EnemyDivision(0);
		int tc = ud.tacticsDatas.FindIndex(t => t.id == "TC001");
		p.SetTacticsData(0, tc, HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動, true, e);
		Assert.Equal(new object[] { "TC001", "鉄壁の陣", 0, 0 }, new object[] { p.tactics.id, p.tactics.name, p.tactics.user, p.tactics.index });
		// Removing slot 1, which is not the tactic's user, keeps TC001. Removing slot 0, the user,
		// clears the tactic and moves leader to slot 2, the next occupied one.
		p.RemovePlayerUnit(1);
		Assert.Equal("TC001", p.tactics.id);
		p.RemovePlayerUnit(0);
		Assert.Equal(new object[] { HDDataSetDef.NULL, -1, 2 }, new object[] { p.tactics.id, p.tactics.user, p.leader });
		p.SetUnitPlayer(0, P("m9500"));
		p.SetTacticsData(0, tc, HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動, true, e);
		p.ClearTacticsData();
		Assert.Equal(new object[] { HDDataSetDef.NULL, -1, 0, false }, new object[] { p.tactics.id, p.tactics.user, p.tactics.timing, p.tactics.permanency });

		e.move = 100;
		TacticsData td;
		// With move 100 the enemy picks tactic index 0, TC001, and SetSelectTactics(p) then
		// applies it.
		Assert.Equal(0, e.SelectTacticsData(out td));
		Assert.Equal("TC001", td.id);
		Assert.True(e.SetSelectTactics(p));
		Assert.Equal("TC001", e.tactics.id);

		// the volley's effect on the enemy row raises Q001, which ExecSkillQ turns into damage
		p.SetTacticsData(0, ud.tacticsDatas.FindIndex(t => t.id == "TC002"), HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動, false, e);
		p.unit[0].skills.skills.BattleSkillExecCalc("Q001", p, null, p.unit[0], null);
		Assert.Equal(2, e.ExecSkillQ());
	}

	[Fact]
	public void TrickAndSkillSets()
	{
		UserData ud = NewGame();
		DivisionData p = PlayerDivision();
		DivisionData e = EnemyDivision(0);
		DivisionData q = new DivisionData();
		q.index = 1;
		ud.Divisions.player.Add(q);
		// q takes m9501 out of p's slot 1 and leads with it, so both leaders' tricks share
		// position 0.
		q.SetUnitPlayerEx(0, P("m9501"));
		q.SetLeader(0);
		p.position = q.position = 0;
		// Both inits run before the trick abilities are read.
		p.BTL_TrickInit();
		p.TrickAbilityInit();
		AbilityTrick ap = p.GetTrickAbility(), aq = q.GetTrickAbility();
		int pow = p.unit[2].POW;
		Assert.Equal(new[] { "trickCutin powered=0 text=突撃号令/槍衾 file=face_m9500/face_m9501" }, p.BTL_TrickSkillExecCalc(e, SkillBase.SkillTiming.ラウンド));
		// Unit 2's POW rises by 20% of p's trick pow plus 10% of q's, each truncated separately.
		Assert.Equal(pow + ap.pow * 20 / 100 + aq.pow * 10 / 100, p.unit[2].POW);
		// Payment timing gives no cut-in, and the enemy side gives none at round timing.
		Assert.Empty(p.BTL_TrickSkillExecCalc(e, SkillBase.SkillTiming.支払));
		Assert.Empty(e.BTL_TrickSkillExecCalc(p, SkillBase.SkillTiming.ラウンド));

		p.unit[0].skills.skills.list.Add(new SkillBase { id = "F001", power = 30 });
		p.unit[2].skills.skills.list.Add(new SkillBase { id = "F003", power = 10 });
		p.unit[2].skills.skills.list.Add(new SkillBase { id = "T039", power = 2 });
		// The default power sums to 2; F001 and F003 with 10 give 4; STRF001007 with 0 gives 0.
		Assert.Equal(new[] { 2, 4, 0 }, new[] { p.BTL_CalcTrickSkillPower(), p.BTL_CalcTrickSkillPower(new List<string> { "F001", "F003" }, 10), p.BTL_CalcTrickSkillPower(HDDataSetDef.STRF001007, 0) });
		Assert.Equal(new[] { 0, 1, 0, 0, 0 }, p.BTL_CalcTrickSkillT039());

		p.battle.SetG001005(new List<int> { 0, 5 }, 99);
		// Entry 99 is found until DelG001005 removes it.
		Assert.True(p.battle.CheckIndexG001005(new List<int> { 99 }));
		p.DelG001005(new List<int> { 99 });
		Assert.False(p.battle.CheckIndexG001005(new List<int> { 99 }));
	}
}
