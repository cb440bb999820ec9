/*
 * Checks the research matrix: which command ids its conditions enable, and how OnOpenUnit, called
 * by name, opens locked units into the barrack and raises the set's level.
 */
using System.Collections.Generic;
using Conditions;
using DataSet;
using Xunit;

public class ResearchMatrixTests
{
	[Fact]
	public void CommandEnablement()
	{
		ResearchMatrixConditions c = new ResearchMatrixConditions();
		for (int id = 0; id <= 8; id++) {
			Assert.True(c.GetConditions(id));
		}
		// Ids 0 through 8 are enabled, and ids outside that range are not.
		Assert.False(c.GetConditions(-1));
		Assert.False(c.GetConditions(9));
	}

	[Fact]
	public void OpenUnit()
	{
		GameDatas.Instance.userData = new UserData();
		UserData user = GameDatas.Instance.userData;
		user.defaultScreenSet.toBarrack = 1;
		List<UnitData> roster = user.UnitData.player;
		ResearchMatrixSet set = new ResearchMatrixSet();
		ResearchMatrixFunctions f = new ResearchMatrixFunctions();

		foreach (string id in new[] { "m9506", "m9507" }) {
			UnitData u = roster.Find(x => x.id == id);
			Assert.Equal(-1, u.barrack);
			// Each call returns 2 and opens the next unit into barrack toBarrack (1), marking it
			// as researched.
			Assert.Equal(2, f.callFunction("OnOpenUnit", new object[] { set }, null));
			Assert.Equal(1, u.barrack);
			Assert.True(u.isResearch);
		}
		Assert.Equal(2, set.level);

		string before = string.Join(",", roster.ConvertAll(x => x.barrack + ":" + x.isResearch));
		Assert.Equal(2, f.callFunction("OnOpenUnit", new object[] { set }, null));
		Assert.Equal(3, set.level);
		Assert.Null(set.GetUnit());
		// A third call still raises the level to 3, but opens no unit and leaves the roster
		// unchanged.
		Assert.Equal(before, string.Join(",", roster.ConvertAll(x => x.barrack + ":" + x.isResearch)));
	}
}
