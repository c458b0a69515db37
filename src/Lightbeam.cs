/*
 * Tints the beam material with aColor in Start. When aRandomBrightness is positive, Update darkens
 * the tint each frame by a noise amount seeded from the position.
 */
using UnityEngine;

public class Lightbeam : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	public Color aColor = Color.white;
	public float aRandomBrightness = 0.0f;
	public float aRandomSpeed = 3.0f;

	/*
		Variables for internal script purpose
	*/
	private float mSeed;
	private Material mMat = null;
	private LNoise mNoise = new LNoise();

	public void Start()
	{
		mSeed = transform.position.x * 65.123f + transform.position.y * 45.234f;
		mMat = renderer.material;
		mMat.SetColor("_Tint", aColor);
	}

	public void Update()
	{
		if(aRandomBrightness > 0.0f)
		{
			// With aRandomBrightness 0.4 and a noise value of 0, the factor is 1 - 0.5 * 0.4 = 0.8
			// of aColor.
			float tmp = (mNoise.Interpolation(Time.time * aRandomSpeed + mSeed, LNoise.eInterpolation.kSmooth) * 0.5f + 0.5f) * -aRandomBrightness + 1.0f;
			mMat.SetColor("_Tint", new Color(tmp * aColor.r, tmp * aColor.g, tmp * aColor.b));
		}
	}
}
