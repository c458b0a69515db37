// Stand-in for the bloom and lens flares camera image effect: copies the image unchanged.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
	}
}
