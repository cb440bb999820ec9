/*
 * xUnit tests that build a fresh game state through the shared GameDatas.Instance singleton and
 * check unit roster upkeep, unit stats, and division skill handling. NewGame swaps in a new
 * UserData, and each test calls it first, because Unit and every lookup read that same object.
 * Each test then changes fields directly, calls roster, unit or division methods, and asserts the
 * numbers that result.
 */
using System.Collections.Generic;
using System.Linq;
using DataSet;
using SkillConfig;
using Xunit;

public class UnitRosterTests
{
	/// <summary>
	/// Replaces the singleton's userData, so later lookups see only this test's state.
	/// </summary>
	private static UserData NewGame()
	{
		GameDatas.Instance.userData = new UserData();
		return GameDatas.Instance.userData;
	}

	/// <summary>
	/// Appends a unit built from the definition with this id, using the roster's count before the
	/// add as its index; on an empty roster that index is 0.
	/// </summary>
	private static UnitData Unit(List<UnitData> roster, string id)
	{
		UnitData u = new UnitData();
		u.index = roster.Count;
		u.UpdateSet(GameDatas.Instance.userData.UnitDataSet.Find(d => d.id == id));
		roster.Add(u);
		return u;
	}

	[Fact]
	public void UnitRoster()
	{
		UserData ud = NewGame();
		UnitDataControl c = ud.UnitData;
		List<UnitData> pl = c.player;
		Assert.Equal(Enumerable.Range(0, 8).Select(i => "m950" + i), pl.Select(u => u.id));
		UnitData a = pl[0], b = pl[1], s = pl[2], r = pl[6];
		UnitData en = Unit(c.enemy, "m9602");
		en.division = 5;

		// Armour (type 1) in a weapon slot (type 0): the player's comes off, the enemy's stays
		a.SetEquip(0, 1);
		a.SetEquip(1, 1);
		en.SetEquip(0, 1);
		// The m9500 definition cost goes to 30, and r gets an id with no definition; after
		// UpdateSet, a's cost follows its definition while r keeps the 1 set here.
		ud.UnitDataSet.Find(d => d.id == "m9500").cost = 30;
		r.id = "m9999";
		r.cost = 1;
		c.UpdateSet();
		Assert.Equal(new[] { -1, 1, 1 }, new[] { a.equip[0].index, a.equip[1].index, en.equip[0].index });
		Assert.Equal(new[] { 30, 1 }, new[] { a.cost, r.cost });
		// GetDic(1) is keyed by the player units' indices, and GetDic(2) holds the enemy units.
		Assert.Equal(pl.Select(u => u.index), c.GetDic(1).Keys);
		Assert.Same(en, c.GetDic(2)[0]);

		// units made twice for a division: only the second ones stay, each at its index
		ud.Divisions.enemy.Add(new DivisionData(BinaryLoad.ReadDataSet<DivisionDataSet>("DivisionDataSet_0")[0]));
		ud.Divisions.CreateEnemyUnits(ud.Divisions.enemy, c.enemy);
		ud.Divisions.CreateEnemyUnits(ud.Divisions.enemy, c.enemy);
		Assert.Equal(Enumerable.Range(0, 4), c.enemy.Select(u => u.index));
		c.RestoreSkills();
		Assert.Equal(new[] { "R005", "S001", "B004" }, a.skills.skills.list.Select(k => k.id));
		Assert.Equal(new[] { "S001", "B004" }, en.skills.skills.list.Select(k => k.id));
		Assert.True(en.skills.skills.list.All(k => k.dominion == 1));

		a.hp.now = 60;
		b.hp.now = b.MAXHP - 10;
		s.hp.now = 10;
		s.SetStandby(1);
		r.hp.now = 0;
		// GetHealthCost2 comes out 55 lower than GetHealthCost; Heal2 then leaves the standby unit
		// s at 10, while Heal raises s to 65 and leaves r, at 0 hp, at 0.
		Assert.Equal(new[] { 80 + 10 + 55, 80 + 10 }, new[] { c.GetHealthCost(50f), c.GetHealthCost2(50f) });
		c.Heal2(50f);
		Assert.Equal(new[] { 140, b.MAXHP, 10 }, new[] { a.HP, b.HP, s.HP });
		c.Heal(50f);
		Assert.Equal(new[] { 160, 65, 0 }, new[] { a.HP, s.HP, r.HP });

		ud.forceData.resource[(int)RESOURCE.CURE].add = 20;
		ud.forceData.resource[(int)RESOURCE.EXP].add = 40;
		ud.gameData.difficulty = 2;
		ud.gameData.turn = 16;
		pl[3].hp.now = 50;
		en.hp.now = 10;
		b.SetExp(100);
		// With cure add 20 and exp add 40, pl[3] goes from 50 to 70 hp, b's exp goes from 100 to
		// 140, and r, at 0 hp, gains no exp.
		c.TurnEnd();
		Assert.Equal(new[] { 70, 48 }, new[] { pl[3].HP, en.HP });
		Assert.Equal(new[] { 40, 3, 140, 4, 0 }, new[] { a.exp, a.level, b.exp, b.level, r.exp });
		Assert.Equal(new List<int> { 6, 3 }, c.GetEmploy());

		a.ranking.attack = 50;
		a.ranking.kill = 1;
		b.ranking.attack = 80;
		b.ranking.strike = 30;
		b.ranking.kill = 2;
		List<string> top = c.UnitRankingSort(HDDataSetDef.ENUMUNITRANKING.攻撃ダメージ);
		// The result is flat triples of rank, unique and value, so index 18 is where the seventh
		// triple starts and the NULL padding begins.
		Assert.Equal(new[] { "1", b.unique, "80", "0", a.unique, "50" }, top.Take(6));
		Assert.Equal(new[] { HDDataSetDef.RANKINGCOUNT, 6 * 3 }, new[] { top.Count, top.FindIndex(t => t == HDDataSetDef.NULL) });
		Assert.Equal("30", c.UnitRankingSort(HDDataSetDef.ENUMUNITRANKING.反撃ダメージ)[2]);
		Assert.Equal(new[] { "2", "1" }, new[] { 2, 5 }.Select(i => c.UnitRankingSort(HDDataSetDef.ENUMUNITRANKING.撃破数)[i]));

		a.battle.trickAbility.Add(new AbilityTrick { hp = 40 });
		// The trick ability's hp 40 lifts a from 160 to 200, and InitBattleHP takes it back to
		// 160.
		a.SetBattleHP();
		Assert.Equal(new[] { 200, 200 }, new[] { a.MAXHP, a.HP });
		c.InitBattleHP();
		Assert.Equal(new[] { 160, 160 }, new[] { a.MAXHP, a.HP });

		a.division = 0;
		Assert.Equal(5, c.UnregisteredPlayer());
		b.hp.SetNow0();
		// EventBattleHP1 lifts b from 0 to 1 but leaves r at 0, and Transfers then fills b to
		// MAXHP.
		c.EventBattleHP1();
		Assert.Equal(new[] { 1, 0 }, new[] { b.HP, r.HP });
		c.Transfers();
		Assert.Equal(new[] { b.MAXHP, 0 }, new[] { b.HP, r.HP });
	}

	[Fact]
	public void UnitStats_FollowEquipmentAndLevelCurve()
	{
		NewGame();
		UnitData a = Unit(new List<UnitData>(), "m9500");
		Assert.Equal(new List<int> { 14, 8, 9, 4, 140, 140 }, a.GetStatus());
		a.SetEquip(0, 0);
		a.SetEquip(1, 1);
		Assert.Equal(new List<int> { 19, 12, 8, 4, 160, 140 }, a.GetStatus());
		Assert.Equal(1, a.skills.skills.GetDeffenceSkill()[HDDataSetDef.STRCHECKDEFENCESKILL.IndexOf("一列防御")]);
		a.RemoveEquip(1);
		Assert.Equal(new List<int> { 19, 8, 9, 4, 140, 140 }, a.GetStatus());
		Assert.Empty(a.skills.skills.TrickSkillCount("B004"));

		// Setting the clone's slot 0 to -1 leaves a's slot at 0, so the clone does not share a's
		// equip entries.
		UnitData k = (UnitData)a.Clone();
		k.equip[0].index = -1;
		Assert.Equal(0, a.equip[0].index);

		a.SetExp(39);
		Assert.Equal(2, a.level);
		// At 39 exp, a is at level 2 with 29/30 of the level done; one more point gives level 3
		// with 0.
		Assert.Equal(29f / 30f, a.EXPLEVE, 4);
		a.exp += 1;
		Assert.Equal(new[] { 3, 0 }, new[] { a.level, (int)a.EXPLEVE });
	}

	[Fact]
	public void Skills_RunIntoCalcCountersAndQueries()
	{
		UserData ud = NewGame();
		DivisionData p = ud.Divisions.player[0], foe = new DivisionData();
		p.index = 0;
		UnitData a = ud.UnitData.player[0], g = ud.UnitData.player[1];
		p.SetUnitPlayer(0, a);
		p.SetUnitPlayer(1, g);
		p.SetUnitPlayer(2, ud.UnitData.player[3]);
		// Reads 10 with three units set, and 0 after LockExecActiveBase(0).
		Assert.Equal(10, p.SkillR005ExecCalc());
		p.AllBattleCalcTimingSkillExecCalc();
		Assert.Equal(5, p.TotalP010);

		// TC001 puts D003 (power 50) on the own camp each round, until the tactics are cleared
		p.SetTacticsData(0, ud.tacticsDatas.FindIndex(t => t.id == "TC001"), HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動, false, foe);
		p.AllTimingSkillExecCalc(foe);
		p.ExecSkillD();
		Assert.Equal(50, p.barrier);
		p.RoundEnd();
		// After one RoundEnd, the D003 trick on a has a count of MAXCOUNT - 1.
		Assert.Equal(SkillBase.MAXCOUNT - 1, a.skills.skills.TrickSkillCount("D003").Single().count);
		p.ClearTacticsData();
		p.AllTimingSkillExecCalc(foe);
		Assert.Equal(50, p.battle.CalcD003);
		// An unknown skill id gives null.
		Assert.Null(a.skills.AddSkillsId("X999", new int[0]));

		Assert.True(g.skills.skills.TargetCheckSkillDef()[(int)HDDataSetDef.ENUMCHECKTARGETDEF.前進防御]);
		p.LockExecActiveBase(0);
		Assert.False(g.skills.skills.TargetCheckSkillDef()[1]);
		Assert.Equal(0, p.SkillR005ExecCalc());
		p.SetExecActiveAll();
		Assert.True(g.skills.skills.TargetCheckSkillDef()[1]);

		g.skills.AddSkillsId("H106", new int[0]);
		Assert.True(g.CheckFriendlyAttack());
		// H106 makes g attack friends; DelAilment2All flags only the second unit, g, and clears
		// that state.
		Assert.Equal(new[] { false, true, false }, p.DelAilment2All().Take(3));
		Assert.False(g.CheckFriendlyAttack());
	}
}
