using System.Collections.Generic;
using SkillConfig;

namespace DataSet
{
	public class DivisionTrick
	{
		public List<DivisionData> assist = new List<DivisionData>();

		public void Init( DivisionData div ) { throw new System.NotImplementedException(); }
		public List<string> TrickSkillExecCalc( SkillBase.SkillTiming timing, DivisionData div, DivisionData divTo ) { throw new System.NotImplementedException(); }
	}
}
