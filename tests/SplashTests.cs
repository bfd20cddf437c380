/*
 * Checks that the Logo level shows the logo, then loads the game level on its own or sooner when
 * Fire1 is held.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void LogoShowsThenLoadsTheGameLevelAfterLogoTime()
	{
		Play.Start("Logo");
		Assert.True(Play.Shows("(Valralio logo)"));
		// The logo time lies between 2.5 and 3.5 seconds: no game after 2.5, one after another
		// second.
		Host.Run(2.5f);
		Assert.Null(Play.Game);
		Host.Run(1f);
		Assert.NotNull(Play.Game);
		Host.Frame();
		Assert.True(Play.Shows("[Play]"));
	}

	[Fact]
	public void Fire1SkipsTheLogo()
	{
		Play.Start("Logo");
		Host.Hold("Fire1");
		Host.Frame();
		Host.Frame();
		Assert.NotNull(Play.Game);
	}
}
