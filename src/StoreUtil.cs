/// <summary>
/// Holds only an enum naming three store utility kinds.
/// </summary>
public class StoreUtil
{
	public enum UtilityType
	{
		Resurrect,
		Ahead1000,
		Ahead2500
	}
}
