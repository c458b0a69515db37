/*
 * Animates a light pedestal. Start caches the child transforms and materials and takes a seed and
 * speed from the x position. It then removes or dims the children according to aState. Update bobs
 * and spins the NarulDead child, spins the cone, and pulses the body tint and the cone emission in
 * the color set for the state.
 */
using UnityEngine;

public class LightPlatform : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	public int aGroupID = -1;
	/// <summary>
	/// kOff destroys the NarulDead and cone children in Start. kInvalid keeps them but disables
	/// their MasterFossil script, dims the glow and slows the animation. kValid leaves them as they
	/// are.
	/// </summary>
	public eState aState = eState.kInvalid;

	public enum eState
	{
		kOff = 0,
		kInvalid,
		kValid,
	}

	/*
		Variables for internal script purpose
	*/
	private float mSeed;
	private float mSpeed;
	private Transform mNarulTrs;
	private Material mBodyMat;
	private Transform mConeTrs;
	private Material mConeMat;
	private LNoise mNoise = new LNoise();

	public void Start()
	{
		mSeed = transform.position.x * 64.0f;
		// Speed depends only on x. For example, x = 0.3 gives 13.5 % 0.1 ≈ 0.1, so the speed is
		// close to 1.1. C# % keeps the sign, so a negative x gives a speed below 1.
		mSpeed = (transform.position.x * 45.0f) % 0.1f + 1.0f;
		mNarulTrs = transform.Find("NarulDead");
		mBodyMat = transform.Find("LightPodestBody").renderer.material;
		mConeTrs = transform.Find("LightPodestCone");
		mConeMat = mConeTrs.renderer.material;

		// Unity reports destroyed objects as null, which is why Update checks mNarulTrs. The cone
		// is not touched in kOff because Update skips the whole cone block for that state.
		if(aState == eState.kOff)
		{
			GameObject.Destroy(mNarulTrs.gameObject);
			GameObject.Destroy(mConeTrs.gameObject);
		}

		if(aState == eState.kInvalid)
		{
			// kInvalid needs the NarulDead child to carry a MasterFossil component.
			MasterFossil mfscript = mNarulTrs.gameObject.GetComponent("MasterFossil") as MasterFossil;
			mfscript.enabled = false;

			Material narulmat = mNarulTrs.renderer.material;
			narulmat.SetColor("_EmitTintColor", new Color(0.4f, 0.3f, 0.2f, 1.0f));
			narulmat.SetFloat("_EmitFactor", 0.0f);

			mSpeed *= 0.7f;
		}
	}

	public void Update()
	{
		if(mNarulTrs != null)
		{
			mNarulTrs.localRotation = Quaternion.Euler(
					mNoise.Interpolation(Time.time *  0.31f * mSpeed + mSeed, LNoise.eInterpolation.kSmooth) * 5.0f,
					Time.time *  -20.0f * mSpeed + mSeed,
					0.0f);
			// The child bobs between 0.79 and 0.91 above the pedestal.
			mNarulTrs.localPosition = new Vector3(0.0f, Mathf.Sin(Time.time * mSpeed + mSeed) * 0.06f + 0.85f, 0.0f);
		}

		if(aState != eState.kOff)
		{
			Color beamcolor = Color.black;
			Color bodycolor = Color.black;
			float epulse = 0.0f;
			if(aState == eState.kInvalid)
			{
				// epulse stays in 0.55 to 0.65 for kInvalid and in 1.43 to 1.57 for kValid. The
				// same value scales the body tint and the cone emission.
				epulse = Mathf.Sin(Time.time * 53.0f + mSeed) * 0.05f + 0.6f;
				beamcolor = new Color(1.0f, 0.7f, 0.5f, 1.0f);
				bodycolor = new Color(0.3f * epulse, 0.25f * epulse, 0.15f * epulse, 1.0f);
			}
			else if(aState == eState.kValid)
			{
				epulse = Mathf.Sin(Time.time * 53.0f + mSeed) * 0.07f + 1.5f;
				beamcolor = new Color(0.7f, 0.9f, 1.0f, 1.0f);
				bodycolor = new Color(0.15f * epulse, 0.25f * epulse, 0.30f * epulse, 1.0f);
			}
			mBodyMat.SetColor("_Tint", bodycolor);
			mConeMat.SetColor("_EmitColor", beamcolor);
			mConeMat.SetFloat("_EmitFactor", epulse);
			mConeTrs.localRotation = Quaternion.Euler(0.0f, Time.time *  -30.0f * mSpeed + mSeed, 0.0f);
		}
	}
}
