/*
 * Builds a depth-of-field frame in two stages. First it makes a blurred, quarter-size copy of the
 * camera image. Then it blends that copy with the sharp source through a second material.
 */
using UnityEngine;

[ImageEffectAllowedInSceneView]
[ExecuteInEditMode()]
public class DOF : MonoBehaviour
{
    [SerializeField] private Material _blurMaterial;
    [SerializeField] private Material _DOFMaterial;

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // The first target is half size and the other three are quarter size, so pass 2 applied
        // twice takes the image down to a quarter of its size.
        RenderTexture blur1 = RenderTexture.GetTemporary(src.width / 2, src.height / 2, 0, RenderTextureFormat.Default);
        RenderTexture blur2 = RenderTexture.GetTemporary(src.width / 4, src.height / 4, 0, RenderTextureFormat.Default);
        RenderTexture blur3 = RenderTexture.GetTemporary(src.width / 4, src.height / 4, 0, RenderTextureFormat.Default);
        RenderTexture blur4 = RenderTexture.GetTemporary(src.width / 4, src.height / 4, 0, RenderTextureFormat.Default);


        Graphics.Blit(src, blur1, _blurMaterial, 2);
        Graphics.Blit(blur1, blur2, _blurMaterial, 2);
        
        // Passes 0 and 1 run one after the other at quarter size, and the result lands in blur4.
        Graphics.Blit(blur2, blur3, _blurMaterial, 0);
        Graphics.Blit(blur3, blur4, _blurMaterial, 1);
    
        // blur4 is released only after the final blit, because the DOF material still samples it
        // as _BlurTex.
        RenderTexture.ReleaseTemporary(blur1);
        RenderTexture.ReleaseTemporary(blur2);
        RenderTexture.ReleaseTemporary(blur3);
        
        _DOFMaterial.SetTexture("_BlurTex", blur4);
        Graphics.Blit(src, dest, _DOFMaterial);
        RenderTexture.ReleaseTemporary(blur4);

        
    }


}
