namespace DataSet
{
	public interface IHealControl
	{
		int GetHealthCost(float per);
		int GetHealthCost2(float per);
		void Heal(float per);
		void Heal2(float per);
	}
}
