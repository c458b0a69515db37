/*
 * Sways an object around its starting local rotation each frame. Each axis gets a sine term plus a
 * smooth noise term. Start scales the amplitudes and speeds by their factors and derives a seed
 * from the world position, so separate plants move out of step.
 */
using UnityEngine;

public class PlantAnim : MonoBehaviour
{
	private float mSeed;
	private Quaternion mOrigRotation;
	private Vector3 mRotation;
	private Vector3 mRandomRotation;
	private Vector3 mRotationSpeed;
	private Transform mTransform;
	
	public float aRotationFactor = 1.0f;
	public Vector3 aRotation = new Vector3(1.0f, 1.0f, 2.0f);
	public Vector3 aRandomRotation = new Vector3(0.5f, 0.5f, 0.5f);
	public float aRotationSpeedFactor = 1.0f;
	public Vector3 aRotationSpeed = new Vector3(5.1f, 2.3f, 8.0f);
	
	private LNoise mNoise = new LNoise();
	
	// Use this for initialization
	public void Start ()
	{
		mOrigRotation = transform.localRotation;
		mRotation = aRotation*aRotationFactor;
		mRandomRotation = aRandomRotation*aRotationFactor;
		mRotationSpeed = aRotationSpeed*aRotationSpeedFactor;
		mTransform = transform;
		// Only world x and y feed the seed, so plants that differ only in z sway identically.
		mSeed = mTransform.position.x*65.3f+mTransform.position.y*45.7f;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// A different constant phase per axis keeps the three axes from moving in lockstep.
		float seconds0 = Time.time*mRotationSpeed.x+123.1f+mSeed;
		float seconds1 = Time.time*mRotationSpeed.y+234.3f+mSeed;
		float seconds2 = Time.time*mRotationSpeed.z+345.7f+mSeed;
		
		// The offset is applied on top of the original rotation, so the sway never drifts. Each
		// axis amplitude is the aRotation sine part plus the aRandomRotation noise part.
		mTransform.localRotation = mOrigRotation*Quaternion.Euler(mNoise.Interpolation(seconds0, LNoise.eInterpolation.kSmooth)*mRandomRotation.x+Mathf.Sin(seconds0)*mRotation.x, mNoise.Interpolation(seconds1, LNoise.eInterpolation.kSmooth)*mRandomRotation.y+Mathf.Sin(seconds1)*mRotation.y, mNoise.Interpolation(seconds2, LNoise.eInterpolation.kSmooth)*mRandomRotation.z+Mathf.Sin(seconds2)*mRotation.z);
	}
}
