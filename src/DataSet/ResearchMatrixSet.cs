namespace DataSet
{
	public class ResearchMatrixSet
	{
		public int level;

		public UnitData GetUnit() { throw new System.NotImplementedException(); }
	}
}
