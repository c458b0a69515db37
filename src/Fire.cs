using UnityEngine;

/// <summary>
/// Animates a fire by scrolling two emission textures, flickering the tint and a light from noise,
/// and playing a fire sound at its spot every frame.
/// </summary>
public class Fire : MonoBehaviour {
	public float aSpeed1 = 2.7f;
	public float aSpeed2 = 1.71f;
	public Color aColor = Color.white;
	private float mTimeOffset;
	private Vector3 mPos;
	private Material mFireMat;
	private Light mFireLight;
	private LNoise mNoise = new LNoise();
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_fire = new LAudioPool.sClipID();

	public void Start() {
		// The offset comes from position, so fires at different places flicker out of step.
		mTimeOffset = transform.position.x * 65.321f + transform.position.y * 46.432f;
		mPos = transform.position;
		mFireMat = transform.Find("Fire").renderer.material;
		mFireLight = transform.Find("Light").light;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		mCLIPID_fire.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_fire");
	}

	public void Update() {
		// Repeat keeps each offset between 0 and 1 while the two textures scroll at different
		// speeds and in different directions.
		mFireMat.SetTextureOffset("_EmitTex1", new Vector2(Mathf.Repeat(Time.time * aSpeed1 * 0.1f + mTimeOffset, 1.0f), Mathf.Repeat(-Time.time * aSpeed1 + mTimeOffset, 1.0f)));
		mFireMat.SetTextureOffset("_EmitTex2", new Vector2(Mathf.Repeat(-Time.time * aSpeed1 * 0.11f + mTimeOffset, 1.0f), Mathf.Repeat(-Time.time * aSpeed2 + mTimeOffset, 1.0f)));
		
		// A noise value of 1 gives an intensity of 0.45 and a light intensity of 5.4.
		float intensity = (mNoise.Interpolation(Time.time * 51.451f + mTimeOffset, LNoise.eInterpolation.kLinear) * 0.15f) + 0.3f;
		
		mFireMat.SetColor("_Tint", new Color(aColor.r * intensity, aColor.g * intensity, aColor.b * intensity));
		mFireLight.intensity = (intensity * 12);
		
		// The play ID that Play returns is stored on the clip ID.
		mCLIPID_fire.clipPlayID = mAudioPool.Play(mCLIPID_fire, mPos);
	}
}
