/*
 * A floating text popup that rises and grows each fixed step. It fades in over 0.3 seconds, fades
 * out over 2.5 seconds and then destroys itself, while Update applies the fade, position and scale
 * to the material and transform.
 */
using UnityEngine;
	
public class ScorePopup
	: MonoBehaviour
{
	private const float cFadeInTime = 0.3f;
	private const float cFadeOutTime = 2.5f;
	private float mFadeInTime;
	private float mFadeOutTime;
	private float mFade;
	private Vector3 mPos;
	private float mScale;
	private Transform mTrs;
	private Material mTextMat;
	
	
	public void Start() {
		mFadeInTime = cFadeInTime;
		mFadeOutTime = cFadeOutTime;
		mFade = 0f;
		mPos = gameObject.transform.position;
		mScale = 0.08f;
		mTrs = transform;
		mTextMat = renderer.material;
		mTextMat.renderQueue = 3030;
	}
	
	
	public void FixedUpdate() {
		mPos.y += 0.008f;
		mScale += 0.0008f;
		if (mFadeInTime > 0f) {
			mFadeInTime = Mathf.Max(mFadeInTime - Time.fixedDeltaTime, 0f);
			// Fade climbs linearly; for example, 0.15 seconds in, fade = 1 - 0.15/0.3 = 0.5.
			mFade = 1f - mFadeInTime / cFadeInTime;
		} else if (mFadeOutTime > 0f) {
			mFadeOutTime = Mathf.Max(mFadeOutTime - Time.fixedDeltaTime, 0f);
			// Fade falls from 1 to 0 over the fade-out time.
			mFade = mFadeOutTime / cFadeOutTime;
		} else {
			Destroy(gameObject);
		}
	}
	
	
	public void Update() {
		mTextMat.SetColor("_TintColor", new Color(1f, 0.8f, 0.6f, mFade));
		mTrs.position = mPos;
		mTrs.localScale = new Vector3(mScale, mScale, mScale);
	}
}
