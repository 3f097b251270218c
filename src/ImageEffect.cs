/*
 * Passes every rendered camera frame through one material, in edit mode and the Scene view too.
 */
using UnityEngine;

[ImageEffectAllowedInSceneView]
[ExecuteInEditMode()]
public class ImageEffect : MonoBehaviour
{
   [SerializeField] private Material _material;

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, _material);
    }
}
