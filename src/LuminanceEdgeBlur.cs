using UnityEngine;

// Blurs the edges of the image by luminance; offsetScale is the blur distance in pixels.
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Luminance Edge Blur")]
public class LuminanceEdgeBlur : ImageEffectBase
{
	public float offsetScale = 1;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Set every frame so inspector changes to offsetScale take effect immediately, in edit
		// mode too.
		material.SetFloat("_OffsetScale", offsetScale);
		Graphics.Blit(source, destination, material);
	}
}
