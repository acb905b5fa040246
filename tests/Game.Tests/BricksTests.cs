using UnityEngine;
using Xunit;

public class BricksTests : SceneTest
{
    [Fact]
    public void CheckUpMarkerIsGoneAfterHalfASecond()
    {
        var marker = Add<checkUpBrick>(Obj("checkUp"));
        World.Run(0.4f);
        Assert.False(marker == null);
        World.Run(0.12f);
        Assert.True(marker == null);
    }
}
