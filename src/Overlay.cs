/*
 * Darkening overlay whose alpha is mFade * 0.7; SetFade drives it until Trigger, after which it
 * fades out from its current value at 1 per second and destroys itself.
 */
using UnityEngine;

public class Overlay : MonoBehaviour {

	private bool mTriggered;
	private float mFade;
	
	private Material mMat;
	
	public void Start() {
		mTriggered = false;
		mFade = 1.0F;
		mMat = this.renderer.material;
	}
	
	public void FixedUpdate() {
		if (mTriggered) {
			mFade -= Time.fixedDeltaTime;
			if (mFade <= 0.0F) {
				Destroy(this.gameObject);
			}
		}
	}
	
	public void Update() {
		mMat.SetColor("_Tint", new Color(0.0F, 0.0F, 0.0F, mFade * 0.7F));
	}
	
	public void Trigger() {
		mTriggered = true;
	}
	
	public void SetFade(float fade) {
		if (!mTriggered) {
			mFade = fade;
		}
	}
}
