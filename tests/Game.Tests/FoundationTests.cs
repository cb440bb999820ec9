/*
 * Checks the smaller data types one at a time: ability stat blocks with their clamping and
 * scaling, the week/time counter, character, battleship and unit records with their copy and clone
 * behaviour, option resets, screen flags, and ExValue lookups. Most facts need no shared state.
 * UnitDataSet reads the unit sheet and switches TextResource.mode, setting it back to jp
 * afterwards.
 */
using System.Collections.Generic;
using CoreSystem;
using DataSet;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void AbilityStats()
	{
		AbilityData a = new AbilityData();
		a.pow = 15;
		a.def = 1;
		a.spd = 40;
		a.wis = HDDataSetDef.MAXPOW;
		// wis already at MAXPOW stays there after AddWis(5).
		a.AddWis(5);
		Assert.Equal(HDDataSetDef.MAXPOW, a.wis);
		a.MulPerAll(50);
		// Halving truncates: 15→7 and 40→20, while def stays at 1.
		Assert.Equal(new[] { 7, 1, 20 }, new[] { a.pow, a.def, a.spd });
		a.HalfAll();
		a.MulAll(1.5);
		// HalfAll then MulAll(1.5) give 7→3→4 and 20→10→15, and def still stays at 1.
		Assert.Equal(new[] { 4, 1, 15 }, new[] { a.pow, a.def, a.spd });
		AbilityData c = (AbilityData)a.Clone();
		c.AddPow(5);
		Assert.Equal(4, a.pow);

		AbilityBase b = new AbilityBase();
		// The fifth argument is hp and is clamped to MAXHP; the fourth lands in wis (6).
		b.Set(3, 4, 5, 6, HDDataSetDef.MAXHP + 1);
		Assert.Equal(HDDataSetDef.MAXHP, b.hp);
		Assert.Equal(6, new AbilityData(b).wis);

		AbilityTrick t = new AbilityTrick();
		t.AddAll(1, 2, 3, 4, 5);
		t.Add(new AbilityTrick(t));
		t.DivAll(2);
		Assert.Equal(new[] { 1, 2, 3, 4, 2 }, new[] { t.pow, t.def, t.spd, t.wis, t.hp });
	}

	[Fact]
	public void WeekTime()
	{
		WeekTime w = new WeekTime(HDDataSetDef.MAXWEEK, HDDataSetDef.MAXTIME);
		// From the maximum week and time, IncTime wraps to the minimum and Dec wraps back.
		Assert.Equal(new double[] { HDDataSetDef.MINWEEK, HDDataSetDef.MINTIME }, w.IncTime());
		Assert.Equal(new double[] { HDDataSetDef.MAXWEEK, HDDataSetDef.MAXTIME }, w.Dec());
		w.SetTime("2", "0");
		Assert.Equal("round value=5 week=2 time=0", w.GetTag());
		Assert.Equal(new double[] { 1, 1 }, w.SetTime(new[] { 1, 1 }));
		Assert.Equal(75, w.GetWeekCorrection(new List<int> { 0, HDDataSetDef.NONDIVINE }));
		// One divine list gives a correction of 75 and the other 125.
		Assert.Equal(125, w.GetWeekCorrection(new List<int> { 1, 2 }));
	}

	[Fact]
	public void CharacterData()
	{
		CharacterData c = new CharacterData();
		c.love = HDDataSetDef.MAXLOVE + 1;
		c.tame = HDDataSetDef.MINTAME - 1;
		Assert.Equal(HDDataSetDef.MAXLOVE, c.love);
		Assert.Equal(HDDataSetDef.MINTAME, c.tame);
		c.image[0] = "chara01";
		// Both copies keep their own image array, so changing c's entry leaves them at chara01.
		CharacterData s = new CharacterData(c);
		CharacterData k = (CharacterData)c.Clone();
		c.image[0] = "chara02";
		Assert.Equal("chara01", s.image[0]);
		Assert.Equal("chara01", k.image[0]);
		Assert.Equal(HDDataSetDef.MAXLOVE, k.love);
	}

	[Fact]
	public void BattleShipData()
	{
		BattleShipData s = new BattleShipData();
		Assert.Equal(HDDataSetDef.NONINDEX, s.index);
		Assert.Equal(HDDataSetDef.BATTLESHIPDATA_SHIPSKILL, s.shipSkill.Count);
		s.hp.max = 200;
		s.hp.now = 50;
		Assert.Equal(100, s.Heal(50f));
		// With max 200 and now 50, the first heal adds 100 (to 150) and the second only the
		// remaining 50.
		Assert.Equal(50, s.Heal(50f));
		BattleShipData c = new BattleShipData(s);
		BattleShipData k = (BattleShipData)s.Clone();
		s.hp.now = 1;
		s.status.pow = 9;
		Assert.Equal(new[] { 200, 200 }, new[] { c.hp.now, k.hp.now });
		// The clone's status and ship skills are separate objects from s's.
		Assert.NotEqual(9, k.status.pow);
		Assert.NotSame(s.shipSkill[0], k.shipSkill[0]);
		s.Full();
		Assert.Equal(200, s.hp.now);
	}

	[Fact]
	public void UnitDataSet()
	{
		UnitDataSet u = BinaryLoad.ReadDataSet<UnitDataSet>().Find(a => a.id == "m9601");
		string[] names = { "", "", "" };
		for (int i = 0; i < 3; i++)
		{
			TextResource.mode = new[] { "jp", "us", "cn" }[i];
			names[i] = u.name + "/" + u.comment;
		}
		TextResource.mode = "jp";
		// The name and comment follow TextResource.mode at read time.
		Assert.Equal(new[] { "スケルトン/骨の兵士", "Skeleton/A soldier of bone", "骷髅/骨头士兵" }, names);
		Assert.Equal(new List<int> { 12, 8, 6, 3 }, u.GetBasic());
		Assert.Equal(8, u.GetBasicAD().def);
		u.cost = HDDataSetDef.MAXCOST + 1;
		u.divine[0] = HDDataSetDef.MAXDIVINE + 1;
		// Cost and divine are clamped to MAXCOST and MAXDIVINE.
		Assert.Equal(HDDataSetDef.MAXCOST, u.cost);
		Assert.Equal(HDDataSetDef.MAXDIVINE, u.divine[0]);
		u.open = 2;
		UnitDataSet s = new UnitDataSet(u);
		UnitDataSet k = (UnitDataSet)u.Clone();
		u.divine[1] = 0;
		k.name = k.comment = "";
		// Clearing the clone's name and comment leaves the original's unchanged.
		Assert.Equal(new[] { "スケルトン", "骨の兵士" }, new[] { u.name, u.comment });
		Assert.Equal(2, s.open);
		Assert.NotEqual(0, s.divine[1]);
		Assert.NotEqual(0, k.divine[1]);
		Assert.NotSame(u.skillBase[0], k.skillBase[0]);
		Assert.Equal("骨撃", s.skillBase[0].name);
		UnitDataSet d = new UnitDataSet();
		// A new record starts unindexed, out of the barrack, with type NULL.
		Assert.Equal(new[] { HDDataSetDef.NONINDEX, -1 }, new[] { d.index, d.barrack });
		Assert.Equal(HDDataSetDef.NULL, d.type);
	}

	[Fact]
	public void OptionDataSet()
	{
		OptionDataSet o = new OptionDataSet();
		Assert.Equal(1.5f, o.battleOption.batttleSpeed);
		Assert.True(o.dungeonOption.RootSearch);
		o.audioOption.BgmVolume = 0f;
		o.audioOption.BgmVolumeMute = true;
		o.audioOption.subVoiceVolume[3] = 0f;
		o.defaultOption.Dialogs = new bool[2];
		o.avgOption.textSpeed = 1f;
		foreach (IOptionDataSetBase b in new IOptionDataSetBase[] { o.audioOption, o.defaultOption, o.avgOption })
		{
			b.ResetValue();
		}
		// ResetValue restores BgmVolume to 0.7 and subVoiceVolume[3] to 1, but leaves the mute
		// flag as set.
		Assert.Equal(new[] { 0.7f, 1f }, new[] { o.audioOption.BgmVolume, o.audioOption.subVoiceVolume[3] });
		Assert.True(o.audioOption.BgmVolumeMute);
		// Dialogs is rebuilt at length 10.
		Assert.Equal(10, o.defaultOption.Dialogs.Length);
		Assert.Equal(new AvgOptionDataSet().textSpeed, o.avgOption.textSpeed);
	}

	[Fact]
	public void DefaultScreenSet()
	{
		DefaultScreenSet d = new DefaultScreenSet();
		d.AddScreenFlag("barrack");
		d.AddScreenFlag("barrack");
		// A duplicate flag is not added twice.
		Assert.Single(d.screenFlag);
		Assert.True(d.IsScreenFlag("barrack"));
		DefaultScreenSet r = BinaryLoad.Read<DefaultScreenSet>("{\"toBarrack\":2}");
		Assert.Equal(2, r.toBarrack);
		// JSON without screenFlag still yields an empty list.
		Assert.Empty(r.screenFlag);
		Assert.False(r.IsScreenFlag("barrack"));
	}

	[Fact]
	public void ExValueLookups()
	{
		Assert.Equal("uiChapterCall_bg1", ExValue.GetBackImage(12));
		Assert.Equal("uiChapterCall_bg16", ExValue.GetBackImage(205));
		// Chapter 12 maps to bg1, 205 to bg16 and 16 to bg0; an unknown passive id gives null.
		Assert.Equal("uiChapterCall_bg0", ExValue.GetBackImage(16));
		Assert.Equal("P002", ExValue.GetPassiveDataSet("P002").id);
		Assert.Null(ExValue.GetPassiveDataSet("P999"));
	}
}
