using UnityEngine;

/// <summary>
/// Tints a fog plane once at start, then scrolls its emission texture each frame at aTextureSpeed,
/// wrapping the offset into the range 0 to 1.
/// </summary>
public class Fog : MonoBehaviour {
	public Vector2 aTextureSpeed = new Vector2(0.0f, 0.02f);
	public Color aFogColor = new Color(0.8f, 0.8f, 0.8f, 1.0f);
	private Material mFogPlaneMat;

	public void Start() {
		mFogPlaneMat = renderer.material;
		
		mFogPlaneMat.SetColor("_Tint", aFogColor);
	}

	public void Update() {
		mFogPlaneMat.SetTextureOffset("_EmitTex", new Vector2(Mathf.Repeat(Time.time * aTextureSpeed.x, 1.0f), Mathf.Repeat(Time.time * aTextureSpeed.y, 1.0f)));
	}
}
