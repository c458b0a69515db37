/*
 * Shows up to three collected fossils on the DNAPlane mesh. FixedUpdate reads the ship's fossil
 * count. Each slot fades in at 0.8 per second (1.25 s to full) while the count exceeds its index
 * and fades out otherwise. A delayed beep plays when the count rises. Update writes each slot's
 * fade as the alpha of four vertex colours, and hides the mesh when every fade is zero.
 */
using UnityEngine;

public class HUDDNA : MonoBehaviour {

	private float mBackgroundFactor;
	private float mFossil1Fade;
	private float mFossil2Fade;
	private float mFossil3Fade;
	private int mOldFossilCount;
	private float mOldTotalFade;
	private Color[] mVertexColors;
	private GameObject mMeshObj;
	private Mesh mMesh;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;
	/// <summary>
	/// These are the vertex indices for each slot in order. Slot one uses vertices 0-3, slot two
	/// uses 4, 5, 8 and 9, and slot three uses 6, 7, 10 and 11. The mesh must therefore have 12
	/// vertices to accept the colour array.
	/// </summary>
	private int[] mColorIndices = new int[] {0, 1, 2, 3, 4, 5, 8, 9, 6, 7, 10, 11};
	private LAudioPool.sClipID mCLIPID_beep4 = new LAudioPool.sClipID();
	
	// Use this for initialization
	public void Start () {
		mBackgroundFactor = 0.0f;
		mFossil1Fade = 0.0f;
		mFossil2Fade = 0.0f;
		mFossil3Fade = 0.0f;
		mOldFossilCount = 0;
		mOldTotalFade = -1.0f;
		mVertexColors = new Color[12];
		mMeshObj = GameObject.Find("DNAPlane");
		mMesh = mMeshObj.GetComponent<MeshFilter>().mesh;
		mShipControlScript = GameObject.Find("GameControl").GetComponent(typeof(ShipControl)) as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent(typeof(LAudioPool)) as LAudioPool;
		mCLIPID_beep4.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_beep4");
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		// get fossil quantity
		int fossils = mShipControlScript.GetFossils();
		// fading of each fossil on HUD
		float omega = 0.8f;
		if (fossils > 0) {
			if (mFossil1Fade == 0.0f) {
				mBackgroundFactor = 1.0f;
			}
			mFossil1Fade = Mathf.Min(mFossil1Fade + Time.fixedDeltaTime * omega, 1.0f);
		} else {
			mFossil1Fade = Mathf.Max(mFossil1Fade - Time.fixedDeltaTime * omega, 0.0f);
		}
		if (fossils > 1) {
			if (mFossil2Fade == 0.0f) {
				mBackgroundFactor = 1.0f;
			}
			mFossil2Fade = Mathf.Min(mFossil2Fade + Time.fixedDeltaTime * omega, 1.0f);
		} else {
			mFossil2Fade = Mathf.Max(mFossil2Fade - Time.fixedDeltaTime * omega, 0.0f);
		}
		if (fossils > 2) {
			if (mFossil3Fade == 0.0f) {
				mBackgroundFactor = 1.0f;
			}
			mFossil3Fade = Mathf.Min(mFossil3Fade + Time.fixedDeltaTime * omega, 1.0f);
		} else {
			mFossil3Fade = Mathf.Max(mFossil3Fade - Time.fixedDeltaTime * omega, 0.0f);
		}
		//
		mBackgroundFactor = Mathf.Max(mBackgroundFactor - Time.fixedDeltaTime, 0.0f);
		// play sound
		if (mOldFossilCount < fossils) {
			mAudioPool.PlayDelayed(mCLIPID_beep4, 1.0f);
		}
		mOldFossilCount = fossils;
	}

	public void Update() {
		// update fading of each fossil
		float totalFade = mFossil1Fade + mFossil2Fade + mFossil3Fade;
		if (totalFade > 0.0f) {
			mMeshObj.SetActive(true);
			// The vertex colours are pushed to the mesh only when the summed fade changes. The -1
			// initial value forces the first visible frame to write them.
			if (totalFade != mOldTotalFade) {
				mOldTotalFade = totalFade;
				Color col = new Color(1.0f, 0.9f, 0.4f, 1.0f);
				col.a = mFossil1Fade;
				for (int i = 0; i < 4; i++) {
					mVertexColors[mColorIndices[i]] = col;
				}
				col.a = mFossil2Fade;
				for (int i = 4; i < 8; i++) {
					mVertexColors[mColorIndices[i]] = col;
				}
				col.a = mFossil3Fade;
				for (int i = 8; i < 12; i++) {
					mVertexColors[mColorIndices[i]] = col;
				}
				mMesh.colors = mVertexColors;
			}
		} else {
			mMeshObj.SetActive(false);
		}
	}
}
