using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPartsTests : SceneTest
{
    [Fact]
    public void SpikeTurnsOnceAtStart()
    {
        var s = Add<spike>(Obj("spike"), x => x.Rotate = 90);
        World.Run(0.2f);
        Assert.Equal(90, s.transform.eulerAngles.z);
    }

    [Fact]
    public void DiamondSlotShowsTheFullDiamondHalfASecondAfterSetDiamond()
    {
        var empty = Add<Image>(Obj("empty")); Add<Animator>(empty.gameObject);
        var full = Add<Image>(Obj("full"));
        var slot = Add<UiDiamondIcon>(Obj("slot"), u => { u.DiamondEmty = empty; u.DiamondFull = full; });
        World.Step();
        Assert.False(full.enabled);
        slot.SetDiamond(true);
        World.Run(0.3f);
        Assert.False(full.enabled);
        Assert.True(empty.GetComponent<Animator>().enabled);
        World.Run(0.3f);
        Assert.True(full.enabled);
        Assert.True(empty == null);
    }

    [Fact]
    public void BackgroundStaysCentredOnTheCameraAndScrollsItsTexture()
    {
        var cam = Obj("camera", 3, 4, "MainCamera");
        Add<Camera>(cam);
        var bg = Obj("bg", 0, 1);
        var r = Add<MeshRenderer>(bg);
        Add<BackGround>(bg, b => { b.rate = 0.1f; b.numberLayer = 2; });
        World.Run(1f);
        Assert.Equal(new Vector3(3, 1, 0), bg.transform.position);
        Assert.Equal(2, r.sortingOrder);
        Assert.Equal(0.1f, r.material.mainTextureOffset.x, 3);
        cam.transform.position = new Vector3(7, 4, 0);
        World.Step();
        Assert.Equal(7, bg.transform.position.x);
    }

    [Fact]
    public void UiCloudsOffsetGrowsWithTime()
    {
        var img = Add<Image>(Obj("clouds"), i => i.material = new Material());
        Add<CloudUITransfer>(img.gameObject, c => c.rate = 0.5f);
        World.Run(1f);
        Assert.Equal(0.5f, img.material.mainTextureOffset.x, 3);
        World.Run(1f);
        Assert.Equal(1f, img.material.mainTextureOffset.x, 3);
    }

    [Fact]
    public void VineBuildsItsSegmentsAsChildren()
    {
        var segment = World.MakePrefab(Obj("segment"));
        Add<MeshRenderer>(segment);
        var vine = Obj("vine", 2, 0);
        var box = Box(vine, trigger: true);
        Add<VineTransfer>(vine, v => { v.vineTransfer = segment; v.sizeVineTransfer = 3; v.sizeY = 1.2f; v.rate = 1; });
        World.Run(0.2f);
        Assert.Equal(3, vine.transform.childCount);
        Assert.Equal(new Vector3(2, 2.4f, 0), vine.transform.GetChild(2).position);
        Assert.Equal(2.4f * 3, box.size.y, 3);
        Assert.True(vine.transform.GetChild(0).GetComponent<Renderer>().material.mainTextureOffset.y > 0);
    }
}
