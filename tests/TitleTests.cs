using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void SpaceLoadsTheLakeAndEscapeQuits()
    {
        bool lakeLoaded = false;
        PlayerLoop.scenes[0] = () => new GameObject("Menu").AddComponent<MenuManager>();
        PlayerLoop.scenes[1] = () => lakeLoaded = true;
        PlayerLoop.quit = false;
        PlayerLoop.Load(0);
        PlayerLoop.Run(0.1f);
        Assert.False(lakeLoaded);
        PlayerLoop.Frame(KeyCode.Space);
        Assert.True(lakeLoaded);

        PlayerLoop.Load(0);
        PlayerLoop.Frame(KeyCode.Escape);
        Assert.True(PlayerLoop.quit);
    }
}
