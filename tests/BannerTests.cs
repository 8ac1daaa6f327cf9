using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The event banner: the game queries the event server as it starts, and the banner that the
/// server hands out (data/events/) shows on the title screen.
/// </summary>
public class BannerTests
{
	[Fact]
	public void BannerShowsOnceOnTheTitleAfterTheQueryOpensItsLinkAndCloses()
	{
		Game.Start();
		Application.openedURLs.Clear();
		Assert.DoesNotContain("Banner", Game.Type("screen"));
		Assert.Contains(", Banner, BannerClose", Game.Type("wait 0.5\nscreen"));

		Game.Type("tap Banner");
		Assert.Equal(new[] { "https://www.example.com/events/summer-run" }, Application.openedURLs);
		Assert.DoesNotContain("Banner", Game.Type("tap BannerClose\nwait 0.5\nscreen"));

		string title = Game.Type("tap StartButton\nwait 0.5\ntap PauseButton\ntap MainMenuButton\nwait 0.5\nscreen");
		Assert.Contains("tap: StartButton", title);
		Assert.DoesNotContain("Banner", title);

		// The scene's end takes its listeners off the event system.
		Engine.Unload();
		foreach (string name in new[] { "OnQueryCompleted", "OnEventBannerLoadCompleted", "OnEventBannerLoadFailed" })
			Assert.Null(typeof(EventSystemController).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
	}

	[Fact]
	public void MissingBannerShowsNothing()
	{
		Game.Start();
		FlurryAgent.events.Clear();
		AppConfigController.GetCurrentAppConfig().eventServerAddress = Path.Combine(Path.GetTempPath(), "no-event-" + Guid.NewGuid().ToString("N"));
		Assert.DoesNotContain("Banner", Game.Type("wait 0.5\nscreen"));
		Assert.Contains("banner banner loading=failed", FlurryAgent.events);
		Assert.Empty(Engine.errors);
	}
}
