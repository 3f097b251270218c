/*
 * Blurs each camera frame at half resolution in three passes of one material, ping-ponging between
 * two temporary textures. The last pass writes straight to the output.
 */
using UnityEngine;

[ImageEffectAllowedInSceneView]
[ExecuteInEditMode()]
public class SeparableBlur : MonoBehaviour
{
    [SerializeField] private Material _material;


    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {

        // Both textures are half size. The final blit upsamples into dest, and both are released
        // afterwards.
        RenderTexture blur1 = RenderTexture.GetTemporary(src.width / 2, src.height / 2, 0, RenderTextureFormat.Default);
        RenderTexture blur2 = RenderTexture.GetTemporary(src.width / 2, src.height / 2, 0, RenderTextureFormat.Default);

        Graphics.Blit(src, blur1, _material, 2); // 2 - Prefilter
        Graphics.Blit(blur1, blur2, _material, 0); //Blur
        Graphics.Blit(blur2, dest, _material, 1); //Blur

        RenderTexture.ReleaseTemporary(blur1);
        RenderTexture.ReleaseTemporary(blur2);
    }
}
