/*
 * Shows a HUD symbol for a door whose three marked regions are recoloured with switch colours.
 * Start builds the recoloured emit texture once from the material's original one. Show sets
 * whether the panel fades in or out. FixedUpdate ramps the fade at 0.25 per second, taking 4 s end
 * to end. Update pins the panel to the screen aspect, applies the fade as alpha and disables the
 * renderer at zero fade.
 */
using UnityEngine;

public class HUDAncientDoor : MonoBehaviour {

	public int[] aColorID = new int[3];
	//
	private const int cTexResolution = 256;
	//
	private bool mShow;
	private float mFade;
	private Transform mTransform;
	private Material mMat;
	private Renderer mRnd;
	private LevelBuilder mLevelBuilderScript;

	// Use this for initialization
	public void Start () {
		mShow = false;
		mFade = 0.0f;
		mTransform = transform;
		mMat = renderer.material;
		mRnd = renderer;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent(typeof(LevelBuilder)) as LevelBuilder;
		Texture2D tex1 = mMat.GetTexture("_EmitTex") as Texture2D;
		Texture2D tex2 = new Texture2D(cTexResolution, cTexResolution, TextureFormat.ARGB32, false);
		Color c0 = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		Color c1 = mLevelBuilderScript.GetSwitchColor(aColorID[0]);	// 1st level switch
		Color c2 = mLevelBuilderScript.GetSwitchColor(aColorID[1]);	// 2nd level switch
		Color c3 = mLevelBuilderScript.GetSwitchColor(aColorID[2]);	// 3th level switch
		// The index math assumes the source texture is readable and exactly cTexResolution pixels
		// square, matching the new texture.
		Color[] pOld = tex1.GetPixels();
		Color[] pNew = tex2.GetPixels();
		// go through every pixel to colorize symbol
		for (int x = 0; x < cTexResolution; x++) {
			for (int y = 0; y < cTexResolution; y++) {
				int index = y * cTexResolution + x;
				if (pOld[index].a > 0.0f) {
					// The tests run in order. For example, r 0.8 and g 0.2 passes the first (0.8 >
					// 0.22) and becomes c1 scaled by 0.8 with the original alpha. A pixel with no
					// channel 10% above its neighbour is copied unchanged.
					if (pOld[index].r > pOld[index].g * 1.1f) {
						float i = pOld[index].r;
						pNew[index] = new Color(c1.r * i, c1.g * i, c1.b * i, pOld[index].a);
					} else if (pOld[index].g > pOld[index].b * 1.1f) {
						float i = pOld[index].g;
						pNew[index] = new Color(c2.r * i, c2.g * i, c2.b * i, pOld[index].a);
					} else if (pOld[index].b > pOld[index].r * 1.1f) {
						float i = pOld[index].b;
						pNew[index] = new Color(c3.r * i, c3.g * i, c3.b * i, pOld[index].a);
					} else {
						pNew[index] = pOld[index];
					}
				} else {
					// Fully transparent pixels are cleared to black with zero alpha.
					pNew[index] = c0;
				}
			}
		}
		// apply colorized symbols
		tex2.SetPixels(pNew);
		tex2.Apply();
		mMat.SetTexture("_EmitTex", tex2);
	}

	// Update is called once per frame
	public void FixedUpdate () {
		if (mShow) {
			mFade = Mathf.Min(mFade + Time.fixedDeltaTime * 0.25f, 1.0f);
		} else {
			mFade = Mathf.Max(mFade - Time.fixedDeltaTime * 0.25f, 0.0f);
		}
	}

	public void Update() {
		// The x offset follows the aspect ratio. At 16:9, 1.778 * 0.0391 - 0.006 gives about
		// 0.0635.
		float screenXMod = (float)Screen.width / (float)Screen.height * 0.0391f - 0.006f;
		mTransform.localPosition = new Vector3(screenXMod, 0.009f, 0.145f);
		mMat.SetColor("_Tint", new Color(1.0f, 1.0f, 1.0f, mFade));
		mRnd.enabled = mFade > 0.0f ? true : false;
	}

	public void Show(bool state) {
		mShow = state;
	}
}
