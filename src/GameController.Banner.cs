using UnityEngine;

/// <summary>
/// The event banner: one that loads while the title shows is shown at once.
/// </summary>
public partial class GameController
{
	void onEventBannerLoaded(Texture2D t, string url)
	{
		if(currentGameState == gameState.titleScreen)
			BannerViewController.GetInstance().checkShowBanner();
	}
}
