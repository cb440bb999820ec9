using System.Collections.Generic;
using CoreSystem;
using DataSet;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xunit;

public class FieldMapTests
{
	// What the map screen does with its handlers: one per base, each targeting the bases its sheet row links.
	static void Link(FieldMapSaveSet fm)
	{
		List<MapBaseHandler> hs = fm.mapBase.ConvertAll(b => new MapBaseHandler { id = b.id });
		for (int i = 0; i < hs.Count; i++) {
			hs[i].target = fm.mapBase[i].link.ConvertAll(id => hs.Find(h => h.id == id));
			fm.SetMapBaseCashe(hs[i].id, hs[i]);
		}
	}

	static UserData NewMission()
	{
		UserData ud = GameDatas.Instance.userData = new UserData();
		Link(ud.fieldMap);
		ud.fieldMap.SetMapBase("MissionMapDataSet", 0, null, ud.Divisions.enemy);
		ud.Divisions.CreateEnemyUnits(ud.Divisions.enemy, ud.UnitData.enemy);
		ud.fieldMap.UpdateCrops(ud.Divisions.enemy);
		InformationCutinControl.queue.Clear();
		return ud;
	}

	static string Mes(string key) { return TextResource.Get("scene_mapselector", key, false); }

	[Fact]
	public void BaseProduction()
	{
		UserData ud = GameDatas.Instance.userData = new UserData();
		ud.gameData.difficulty = 1;
		BaseInfo b = new BaseInfo();
		b.category = 2;
		b.rank = 3;
		b.baseCountValue = ud.fieldMap.GetMapBaseValueCount(0, 0);	// junk of the player's bases: 10 + 0 + 2
		Assert.Equal(HDDataSetDef.RANKLIMIT[1], b.rankLimit);
		Assert.Equal(new[] { 17, 15, 32, 300 }, new[] { b.Production, b.resource, b.adds, b.next });
		ud.gameData.difficulty = 3;
		Assert.Equal(new[] { 9, 9 }, new[] { b.Production, b.resource });
		b.coefficient = new List<float> { -1f, 20f, 2.5f };
		Assert.Equal(new[] { 0f, 10f, 2.5f }, b.coefficient);
		b.type = null;
		Assert.Equal(new[] { 0, 0, 0 }, b.type);
		b.type[0] = HDDataSetDef.MAXBASEINFOTYPE + 1;
		BaseInfo c = new BaseInfo(b);
		BaseInfo k = (BaseInfo)b.Clone();
		b.coefficient[2] = 1f;
		Assert.Equal(new[] { 2.5f, 2.5f }, new[] { c.coefficient[2], k.coefficient[2] });
		Assert.Equal(new[] { HDDataSetDef.MAXBASEINFOTYPE, 3, 3 }, new[] { k.type[0], c.rank, k.rank });
	}

	[Fact]
	public void FieldMap()
	{
		UserData ud = GameDatas.Instance.userData = new UserData();
		FieldMapSaveSet fm = ud.fieldMap;
		Assert.Equal(new[] { 6, 4 }, new[] { fm.mapBase.Count, fm.geographData.Count });
		Link(fm);
		Assert.Equal(new List<int> { 2, 3, 5 }, fm.GetMapHandleTartget(4));
		Assert.Contains(fm.mapBase[4], fm.mapBase[5].targets);

		// Mission: base 9 and division 7 are unknown and skipped; base 3 changes terrain
		fm.SetMapBase("MissionMapDataSet", 0, null, ud.Divisions.enemy);
		ud.Divisions.CreateEnemyUnits(ud.Divisions.enemy, ud.UnitData.enemy);
		Assert.Equal(new List<int> { 3, 4 }, ud.Divisions.enemy.ConvertAll(d => d.position));
		Assert.Equal(new[] { 6, 0 }, new[] { fm.GetActiveMapBase().Count, fm.mapBase[3].structure });
		Assert.Equal(new[] { 3, 2, 1, 6 }, fm.GetMapBaseOverrideCount());
		Assert.Equal(new[] { 1, 3, 2, 6 }, fm.GetMapBaseCount(0));
		fm.UpdateCrops(ud.Divisions.enemy);
		Assert.Equal(new[] { 0, -1, 1 }, new[] { fm.mapBase[3].corps[0], fm.mapBase[3].corps[1], fm.mapBase[4].corps[0] });

		// The island (5) is held but cut off from the headquarters
		Assert.Equal(new List<int> { 0, 1 }, fm.GetHeadFromToBase().ConvertAll(m => m.id));
		fm.TurninPlayerToBase();
		Assert.Equal(new List<int> { 2, 3 }, fm.attackMap);
		Assert.Equal(new List<int> { 0, 1 }, fm.playerConnectsMap);
		Assert.Equal(0, fm.GetStartToBase());
		// A copy reads the same bases and keeps its own id lists
		FieldMapSaveSet copy = new FieldMapSaveSet(fm);
		copy.ClearAttackMap();
		Assert.Equal(new[] { false, true }, new[] { copy.IsAttackMap, fm.IsAttackMap });
		Assert.Same(fm.mapBase[3], copy.GetMapBase(3));

		// Placements: a placed division draws a player base facing the enemy, standby 1 swaps back,
		// standby 2 leaves the map, and an unplaced one goes to the enemy headquarters
		DivisionData d0 = ud.Divisions.enemy[0];
		fm.SetEnamyToBase(d0, true);
		Assert.Contains(d0.position, new[] { 0, 1, 5 });
		Assert.Equal(3, d0.positionback);
		d0.SetStandby(1);
		fm.SetEnamyToBase(d0, true);
		Assert.Equal(3, d0.position);
		d0.SetStandby(2);
		fm.SetEnamyToBase(d0);
		Assert.Equal(-1, d0.position);
		d0.SetStandby(0);
		fm.SetEnamyToBase(d0, true);
		Assert.Equal(4, d0.position);

		// The enemy takes base 1, then the player takes it back
		InformationCutinControl.queue.Clear();
		ud.gameData.finalViewList.Add("battle");
		d0.position = 1;
		Assert.Equal(1, fm.SetEnamyToBaseDivision(ud.Divisions.enemy));
		Assert.Equal(2, fm.mapBase[1].dominion);
		string lost = string.Format(Mes("mes004"), "北の砦");
		Assert.Equal(new[] { lost + ",1,map_cityBaseObject_2,se/SE1000_bell02", lost, "cut2" }, InformationCutinControl.queue[0]);
		Assert.Equal("battle basesResult=" + Mes("mes104"), ud.gameData.finalViewList[0]);

		ud.Divisions.player[0].SetUnitPlayer(0, ud.UnitData.player[0]);
		ud.Divisions.player[0].leader = 0;
		GameData.BattleSettingData gd = new GameData.BattleSettingData();
		gd.mapBase = 1;
		fm.SetPlayerToEnamyBase(gd);
		string won = string.Format(Mes("mes002"), "北の砦");
		Assert.Equal(1, fm.mapBase[1].dominion);
		Assert.Equal(new[] { won + ",1," + ud.UnitData.player[0].image1[0] + ",se/SE0222_battlefield", won, "cut3" }, InformationCutinControl.queue[1]);

		// A saved map read back: the sheet gives back its own fields and a base the save lacks
		fm.mapBase[0].name = null;
		fm.mapBase[0].cure = 0;
		fm.mapBase.RemoveAt(5);
		string json = JsonConvert.SerializeObject(fm, new JsonSerializerSettings { ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false } });
		FieldMapSaveSet back = BinaryLoad.Read<FieldMapSaveSet>(json);
		Assert.Equal(new[] { 6, 4, 20, 1, 1 }, new[] { back.mapBase.Count, back.geographData.Count, back.mapBase[0].cure, back.mapBase[1].dominion, back.mapBase[4].corps[0] });
		Assert.Equal(new[] { "王都", "離れ小島" }, new[] { back.mapBase[0].name, back.mapBase[5].name });
		Assert.Equal(new List<int> { 2, 3 }, back.attackMap);
	}

	[Fact]
	public void FieldMap_CaptureNeedsTheBaseEmptied()
	{
		UserData ud = NewMission();
		FieldMapSaveSet fm = ud.fieldMap;
		ud.Divisions.player[0].SetUnitPlayer(0, ud.UnitData.player[0]);
		ud.Divisions.player[0].leader = 0;
		GameData.BattleSettingData gd = new GameData.BattleSettingData();
		gd.mapBase = 4;
		fm.SetPlayerToEnamyBase(gd);
		Assert.Equal(2, fm.mapBase[4].dominion);
		Assert.False(fm.mapBase[4].CheckEnemyDeathEventBattle());

		// Holding a base is a defence; an event battle queues no notice
		ud.gameData.finalViewList.Add("battle");
		ud.gameData.eventBattle = true;
		gd.mapBase = 0;
		fm.SetPlayerToEnamyBase(gd);
		Assert.Equal("battle basesResult=" + Mes("mes103"), ud.gameData.finalViewList[0]);
		Assert.Empty(InformationCutinControl.queue);

		// Once its division is beaten (standby 2) the base falls; the last enemy headquarters gives no notice
		ud.gameData.eventBattle = false;
		ud.Divisions.enemy[1].SetStandby(2);
		fm.UpdateCrops(ud.Divisions.enemy);
		fm.selectID = 4;
		Assert.True(fm.CheckEnemyDeathEventBattle());
		gd.mapBase = 4;
		fm.SetPlayerToEnamyBase(gd);
		Assert.Equal(1, fm.mapBase[4].dominion);
		Assert.Empty(InformationCutinControl.queue);
	}

	[Fact]
	public void FieldMap_CorpsSlots()
	{
		UserData ud = NewMission();
		FieldMapSaveSet fm = ud.fieldMap;
		MapBaseDataSet hq = fm.mapBase[4];
		for (int i = 0; i < 10; i++) hq.AddCrops(20 + i);
		Assert.Equal(10, hq.GetCorpsCount());
		Assert.Equal(new[] { 1, 20, 28 }, new[] { hq.corps[0], hq.corps[1], hq.corps[9] });

		// A full headquarters takes no unplaced division; an inactive enemy base is no longer one to place on
		DivisionData d0 = ud.Divisions.enemy[0];
		d0.position = -1;
		fm.SetEnamyToBase(d0, true);
		Assert.Equal(-1, d0.position);
		fm.mapBase[3].condition = 1;
		Assert.Equal(new List<int> { 4 }, fm.GetEnamyToBaseActive().ConvertAll(m => m.id));
		Assert.Equal(10, fm.GetEnamyToBaseActiveMach().Count);
	}
}
