/// <summary>
/// The player's Google Play Games session.
/// </summary>
public class GoogleGameController
{
	private static GoogleGameController _Instance = new GoogleGameController();

	public static GoogleGameController GetInstance()
	{
		return _Instance;
	}

	public bool isAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}
}
