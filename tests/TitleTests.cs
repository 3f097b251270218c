using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void SpaceLoadsTheLakeAndEscapeQuits()
    {
        Scenes.Register();
        PlayerLoop.quit = false;
        PlayerLoop.Load(0);
        PlayerLoop.Run(0.1f);
        Assert.Null(Object.FindObjectOfType<GameManager>());
        PlayerLoop.Frame(KeyCode.Space);
        Assert.NotNull(Object.FindObjectOfType<GameManager>());

        PlayerLoop.Load(0);
        PlayerLoop.Frame(KeyCode.Escape);
        Assert.True(PlayerLoop.quit);
    }
}
