/*
 * Checks that the shop camera renders into its own 700x700 texture, reachable statically, until
 * destroying its object releases the texture and clears both references; and that the sound table
 * loaded from Resources finds a clip by name, giving null for an unknown name.
 */
using UnityEngine;
using Xunit;

public class ShopAndSoundTests
{
    [Fact]
    public void TheShopCameraRendersIntoItsOwnTextureUntilDestroyed()
    {
        Scenes.WorldMapScene scene = Scenes.LoadWorldMap(false);
        Scenes.Frames(1);
        Camera camera = scene.ShopCamera.GetComponent<Camera>();
        RenderTexture texture = ShopModelCamera.GetRenderTexture();
        Assert.Same(camera.targetTexture, texture);
        Assert.Equal("700x700", texture.width + "x" + texture.height);
        Object.Destroy(scene.ShopCamera.gameObject);
        Assert.False(texture.IsCreated());
        Assert.Null(camera.targetTexture);
        Assert.Null(ShopModelCamera.GetRenderTexture());
    }

    [Fact]
    public void TheSoundEffectTableFindsAClipByName()
    {
        SfxDescription description = Resources.Load<SfxDescription>("SfxDescription");
        Assert.Equal("sfx_coin", description.GetClip("Coin").name);
        Assert.Null(description.GetClip("Whistle"));
    }
}
