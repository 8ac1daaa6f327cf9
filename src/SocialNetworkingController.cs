using System;

/// <summary>
/// The player's Facebook session.
/// </summary>
public static class SocialNetworkingController
{
	public static event Action OnSuccessedLogin;
	
	public static bool IsLoggedIn()
	{
		return Facebook.isLoggedIn();
	}
	
	/// <summary>
	/// Signs the player in; OnSuccessedLogin, then onLoggedIn follow the sign-in.
	/// </summary>
	public static void Login(Action onLoggedIn)
	{
		Facebook.login(delegate {
			if(OnSuccessedLogin != null)
				OnSuccessedLogin();
			onLoggedIn();
		});
	}
}
