using System;

/// <summary>
/// The player's Facebook session.
/// </summary>
public static class SocialNetworkingController
{
	public static event Action OnSuccessedLogin;
	
	public static bool IsLoggedIn()
	{
		return false;
	}
}
