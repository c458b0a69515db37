/*
 * Scrolls two emission textures vertically at separate speeds on this renderer's material
 * instance, which is tinted once at start. Offsets wrap into [0, 1), and seeding them with the x
 * position keeps neighbouring waterfalls out of phase.
 */
using UnityEngine;

public class Waterfall : MonoBehaviour 
{
	public float aTextureSpeed1 = 0.27f;
	public float aTextureSpeed2 = 0.17f;
	
	public Color aColor = new Color(0.4f, 0.5f, 0.6f, 0.33f);
	
	private Material mMat;
	private float mSeed;
	
	//================================================================

	public void Start() 
	{
		mSeed = transform.position.x;
	
		mMat = renderer.material;
	
		mMat.SetColor("_Tint", aColor);
	}
	//-----------------------------------------------------------------
	
	public void Update() 
	{
		mMat.SetTextureOffset("_EmitTex1", new Vector2(0.0f, Mathf.Repeat(Time.time*aTextureSpeed1 + mSeed, 1.0f)));
		mMat.SetTextureOffset("_EmitTex2", new Vector2(0.0f, Mathf.Repeat(Time.time*aTextureSpeed2 + mSeed, 1.0f)));
	}
}
