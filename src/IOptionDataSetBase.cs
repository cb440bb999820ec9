/// <summary>
/// Implementers expose one parameterless void method, ResetValue.
/// </summary>
public interface IOptionDataSetBase
{
	void ResetValue();
}
