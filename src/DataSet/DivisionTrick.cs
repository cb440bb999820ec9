using System.Collections.Generic;
using SkillConfig;

namespace DataSet
{
	public class DivisionTrick
	{
		public List<DivisionData> assist = new List<DivisionData>();

		// Divisions of the same side standing at the same base assist with their leaders' tricks.
		public void Init( DivisionData div )
		{
			List<DivisionData> side = div.dominion == 1 ? GameDatas.Instance.userData.Divisions.player : GameDatas.Instance.userData.Divisions.enemy;
			assist = side.FindAll( d => d.index != div.index && div.CheckActive && d.position == div.position && d.CheckDivision() );
		}

		// A trick fires at the timing the skill table gives its id; it lends every unit of div
		// power percent of the trick division's average abilities, power being the trick's power
		// times that division's trick power.
		public List<string> TrickSkillExecCalc( SkillBase.SkillTiming timing, DivisionData div, DivisionData divTo )
		{
			List<string> texts = new List<string>();
			List<string> files = new List<string>();
			List<DivisionData> divs = new List<DivisionData> { div };
			divs.AddRange( assist );
			foreach( DivisionData d in divs ) {
				if( !d.CheckAlive( d.leader ) ) {
					continue;
				}
				foreach( SkillData t in d.trick ) {
					SkillBase sb = GameDatas.Instance.userData.skillList.skills.Find( s => s.id == t.id );
					if( t.id == HDDataSetDef.NULL || sb == null || sb.timing != timing ) {
						continue;
					}
					int per = t.power * d.BTL_CalcTrickSkillPower();
					AbilityTrick avg = d.GetTrickAbility();
					AbilityTrick ab = new AbilityTrick();
					ab.AddAll( avg.pow * per / 100, avg.def * per / 100, avg.spd * per / 100, avg.wis * per / 100, avg.hp * per / 100 );
					div.TrickAbilityAdd( ab );
					texts.Add( t.name );
					files.Add( d.GetLeaderImage() );
				}
			}
			List<string> tags = new List<string>();
			if( texts.Count > 0 ) {
				tags.Add( "trickCutin powered=" + div.dominions + " text=" + string.Join( "/", texts ) + " file=" + string.Join( "/", files ) );
			}
			return tags;
		}
	}
}
