using UnityEngine;

/// <summary>
/// The target of a sensor group: SensorLogic switches it on when all of the group's sensors are on.
/// Like a sensor it lights up over one second when on and dims when off.
/// </summary>
public class TargetSensor : MonoBehaviour
{
	public bool aState;

	private float mFade;
	private Material mMaterial;

	public void Start()
	{
		mFade = aState ? 1f : 0f;
		mMaterial = renderer.material;
	}

	public void FixedUpdate()
	{
		if (aState) {
			mFade = Mathf.Min(mFade + Time.fixedDeltaTime, 1f);
		} else {
			mFade = Mathf.Max(mFade - Time.fixedDeltaTime, 0f);
		}
	}

	public void Update()
	{
		mMaterial.SetColor("_Tint", Color.Lerp(new Color(0.15f, 0.15f, 0.14f), new Color(0.1f, 0.8f, 0.3f), mFade));
	}

	public void SetState(bool state)
	{
		aState = state;
	}
}
