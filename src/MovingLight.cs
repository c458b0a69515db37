/*
 * Moves the child Light from aStartPos to aEndPos on a cycle of 1/aSpeed seconds. Intensity ramps
 * up over the first aFadeIn of each cycle and down over the last aFadeOut.
 */
using UnityEngine;

public class MovingLight : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	public Transform aStartPos;
	public Transform aEndPos;
	public float aSpeed = 1.0f;
	public float aFadeIn = 0.3f;
	public float aFadeOut = 0.3f;

	/*
		Variables for internal script purpose
	*/
	private Transform mLightTrs;
	private Light mLight;
	private Vector3 mStartPos;
	private Vector3 mEndPos;
	private float mLightIntensity;

	public void Start()
	{
		mLightTrs = transform.Find("Light");
		mLight = mLightTrs.light;
		// The endpoints are captured once here, so moving the markers later has no effect.
		mStartPos = aStartPos.position;
		mEndPos = aEndPos.position;
		mLightIntensity = mLight.intensity;
		// A floor of 0.001 keeps the intensity divisions from dividing by zero.
		aFadeIn = System.Math.Max(aFadeIn, 0.001f);
		aFadeOut = System.Math.Max(aFadeOut, 0.001f);
	}

	public void Update()
	{
		// This is the cycle phase in [0, 1). For example, Time.time 2.5 with aSpeed 0.5 gives 1.25
		// % 1 = 0.25.
		float time = Time.time * aSpeed % 1.0f;

		if(time < aFadeIn)
		{
			mLight.intensity = time / aFadeIn * mLightIntensity;
		}
		else if(1.0f - time < aFadeOut)
		{
			mLight.intensity = (1.0f - time) / aFadeOut * mLightIntensity;
		}
		else
		{
			mLight.intensity = mLightIntensity;
		}

		mLightTrs.position = Vector3.Lerp(mStartPos, mEndPos, time);
	}
}
