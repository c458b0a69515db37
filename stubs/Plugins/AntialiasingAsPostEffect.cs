// Stand-in for the antialiasing camera image effect: copies the image unchanged.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
	}
}
