// Stand-in for the fast bloom camera image effect: holds its settings and copies the image unchanged.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
	public enum Resolution
	{
		Low
	}

	public enum BlurType
	{
		Standard
	}

	public float threshhold;
	public float intensity;
	public float blurSize;
	public Resolution resolution;
	public int blurIterations;
	public BlurType blurType;
	public Shader fastBloomShader;

	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
	}
}
