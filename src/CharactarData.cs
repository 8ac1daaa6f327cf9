/// <summary>
/// Holds three integer equipment levels: helmet, shield and boots.
/// </summary>
public class CharactarData
{
	public int helmetLv;
	public int shieldLv;
	public int bootsLv;
}
