/*
 * Animates a glass tank and its fluid, and lets nearby blasts crack it. Start caches the glass,
 * cracked-glass and fluid children, tints the fluid material and hides the fluid when aHasFluid is
 * false. Update bobs the fluid height around aFluidLevel. FixedUpdate passes the tank loop sound
 * to the audio pool each step. CheckImpact swaps the intact glass for the cracked model once.
 */
using UnityEngine;

public class GlassContainer : MonoBehaviour {

	public Color aFluidColor = Color.white;
	public float aFluidLevel = 0.5f;			// between 0 and 1
	public float aFluidLevelRange = 0.02f;
	public float aFluidLevelSpeed = 1.0f;
	public float aFluidBrightness;
	public bool aHasFluid = true;
	//
	private float mSeed;
	private Vector3 mGlassPos;
	private bool mCracked;
	private GameObject mGlassObj;
	private GameObject mGlassCrackedObj;
	private Transform mFluidTrs;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_glassCrack = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_waterTank = new LAudioPool.sClipID();

	
	// Use this for initialization
	public void Start () {
		// The phase offset comes from the x position, so tanks at different x bob out of step.
		mSeed = transform.position.x * 76.0f;
		mGlassPos = transform.Find("Glass").position;
		// The halved-depth glass position is used both as the sound position and as the impact
		// reference point in CheckImpact.
		mGlassPos.z *= 0.5f;
		mCracked = false;
		mGlassObj = transform.Find("Glass").gameObject;
		mGlassCrackedObj = transform.Find("GlassCracked").gameObject;
		mFluidTrs = transform.Find("Fluid");
		mAudioPool = GameObject.Find("AudioControl").GetComponent(typeof(LAudioPool)) as LAudioPool;
		mCLIPID_glassCrack.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_glassCrack");
		mCLIPID_waterTank.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_waterTank");
		//
		Material mat = transform.Find("Fluid").renderer.material;
		mat.SetColor("_TintColor", aFluidColor);
		mat.SetFloat("_EmitFactor", aFluidBrightness);
		if (!aHasFluid) {
			mFluidTrs.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		if (aHasFluid) {
			mCLIPID_waterTank.clipPlayID = mAudioPool.Play(mCLIPID_waterTank, mGlassPos);
		}
	}
	
	public void Update() {
		if (aHasFluid) {
			// aFluidLevel 0..1 is remapped onto the local fluid height range -1.14..0.4. With a
			// linear remap, 0.5 gives -0.37.
			float mid = LAUX.Remap(aFluidLevel, 0.0f, 1.0f, -1.14f, 0.4f);
			// The level swings by plus or minus aFluidLevelRange (0.02 by default).
			float fRange = mid + Mathf.Sin(Time.time * aFluidLevelSpeed + mSeed) * aFluidLevelRange;
			mFluidTrs.localPosition = new Vector3(0.0f, fRange, 0.0f);
		}
	}
	
	public void CheckImpact(Vector3 refPoint, float radius) {
		if (!mCracked) {
			// for limpet mines etc. when in range
			if ((mGlassPos - refPoint).magnitude < radius) {
				mAudioPool.Play(mCLIPID_glassCrack, mGlassPos);
				mGlassObj.SetActive(false);
				mGlassCrackedObj.SetActive(true);
				mCracked = true;
			}
		}
	}
}
