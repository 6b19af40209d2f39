/*
 * Checks that a new game opens on the splash screen with a 1366 by 768 back buffer. It then
 * follows splashscreentransp as it passes 1, where the direction flag turns, and falls below 0, at
 * which point the state becomes Menu.
 */
namespace WindowsGame2.Tests;

public class StartTests
{
    [Fact]
    public void SplashFadesInAndOutToTheMenu()
    {
        using var play = new Play();
        play.Frame();
        Assert.Equal(GameState.Splashscreen, play.State);
        Assert.Equal(1366, play.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
        Assert.Equal(768, play.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);

        play.FramesUntil(() => play.Get<bool>("splashscreentranspupdown"));
        Assert.True(play.Get<float>("splashscreentransp") > 1);

        play.FramesUntil(() => play.State != GameState.Splashscreen);
        Assert.Equal(GameState.Menu, play.State);
        Assert.True(play.Get<float>("splashscreentransp") < 0);
        play.Frame();
    }
}
