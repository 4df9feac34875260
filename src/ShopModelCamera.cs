/*
 * Makes the attached camera render into a 700 by 700 texture created on Awake, which other code
 * reads through a static accessor. The texture is released and destroyed when the object is
 * destroyed.
 */
using UnityEngine;

public class ShopModelCamera : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake, and is cleared in OnDestroy.
    /// </summary>
    static private ShopModelCamera ms_Instance;
    private Camera _camera;

    private void Awake()
    {
        ms_Instance = this;

        _camera = GetComponent<Camera>();

        // Without a Camera the instance is still registered, but no texture is made.
        if (_camera == null)
        {
            return;
        }

        // 700 by 700 pixels, 16-bit depth buffer, 8 bits per color channel with alpha.
        RenderTexture renderTexture = new RenderTexture(700, 700, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);

        renderTexture.antiAliasing = 1;
        renderTexture.useMipMap = false;
        renderTexture.useDynamicScale = false;
        renderTexture.wrapMode = TextureWrapMode.Clamp;
        renderTexture.filterMode = FilterMode.Bilinear;
        // Nothing is memoryless, so the color is kept after rendering for the UI to show.
        renderTexture.memorylessMode = RenderTextureMemoryless.None;
        _camera.targetTexture = renderTexture;
    }

    void Start()
    {
    }

    private void OnDestroy()
    {
        ms_Instance = null;

        if (_camera == null || _camera.targetTexture == null)
        {
            return;
        }

        var texture = _camera.targetTexture;
        // The camera stops targeting the texture before the texture is released and destroyed.
        _camera.targetTexture = null;
        texture.Release();
        texture.DiscardContents();
        Destroy(texture);
    }


    static public RenderTexture GetRenderTexture()
    {
        // Returns null while there is no instance or it has no camera.
        if (ms_Instance == null || ms_Instance._camera == null)
        {
            return null;
        }

        return ms_Instance._camera.targetTexture;
    }
}
