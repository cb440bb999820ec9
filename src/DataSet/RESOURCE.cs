namespace DataSet
{
	// Order of the battle rewards (junk, ingot, oil, nuke), then the turn heal and turn exp of ForceData.resource[4], [5].
	public enum RESOURCE
	{
		JUNK,
		INGOT,
		OIL,
		NUKE,
		CURE,
		EXP,
	}
}
