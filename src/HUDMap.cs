/*
 * Renders a square minimap of the level's bounding box and the markers on it. Start squares the
 * box around its centre. When Defines.devCreateMap is set, it creates a blank 512x512 texture that
 * DrawMap paints world positions into; otherwise it loads the level's prebuilt map and builds a
 * 16x16 fog-of-war texture that DrawFOW brightens. Both paths keep their pixels in the shared
 * mPixelArray, so DrawMap only fits the first mode and DrawFOW the second. The pointer methods
 * place ship, switch and universal pointers in map-local units, and FixedUpdate cycles through the
 * universal pointers one per second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HUDMap : MonoBehaviour
{
	private	const int				cMapResolution = 512;
	/// <summary>
	/// With the value 3, Start paints a two-pixel frame (indices 0-1 and 510-511) and DrawMap
	/// clamps to 3..508, so painted points never touch the frame.
	/// </summary>
	private const int				cBorderDistance = 3;
	private const int				cFOWResolution = 16;
	
	public	Texture2D				aTexKoroniteDepot = null;
	public	Texture2D				aTexRegion = null;
		
	private	Vector2					mBoundingBoxMin;
	private Vector2					mBoundingBoxMax;
	private Vector2					mBoundingBoxDelta;
	private Vector2					mBoundingBoxCenter;
	/// <summary>
	/// CPU copy of whichever texture Start created, either 512x512 map pixels or 16x16 fog pixels,
	/// indexed y*width+x to match GetPixels order.
	/// </summary>
	private	Color[]					mPixelArray;
	
	/// <summary>
	/// Next ID handed out by AddUniversalPointer; it only increases, so removed IDs are never
	/// reused.
	/// </summary>
	private	int						mUniversalPointerUniqueID;
	private	int						mUniversalPointerDisplayID;
	/// <summary>
	/// Seconds into the current pointer's one-second display; starting at 1 makes FixedUpdate pick
	/// a pointer on its first step.
	/// </summary>
	private	float					mUniversalPointerTime;
	private Color					mUniversalPointerColor;
	
	private	Transform 				mMapTrs;
	private	Transform 				mMapPointerShipTrs;
	private	Transform 				mMapPointerSwitchATrs;
	private	Transform 				mMapPointerSwitchBTrs;
	private	Transform 				mMapPointerSwitchCTrs;
	private	Transform 				mMapPointerUniversalTrs;
	private	GameObject				mMapPointerSwitchAObj;
	private	GameObject				mMapPointerSwitchBObj;
	private	GameObject				mMapPointerSwitchCObj;
	private	GameObject				mMapPointerUniversalObj;
	private	Material 				mMapMat;
	private	Texture2D 				mMapTex;
	private	Texture2D 				mMapFOWTex;
	private	Material 				mMapPointerShipMat;
	private	Material 				mMapPointerSwitchAMat;
	private	Material 				mMapPointerSwitchBMat;
	private	Material 				mMapPointerSwitchCMat;
	private Material 				mMapPointerUniversalMat;
	
	private LevelBuilder			mLevelBuilderScript;
	private GlobalData				mGlobalDataScript;
	
	//-------------------------------------------------------------------------------
	
	public enum eType {kShip, kRock}
	public enum ePointerType {kRegion, kDepot}
	
	public class cUniversalPointer
	{
		public	ePointerType		type;
		public	Vector2				pos = Vector2.zero;
		public	int					ID;
	}
	
	List<cUniversalPointer>			mUniversalPointers = new List<cUniversalPointer>();
	
	//-------------------------------------------------------------------------------
	
	// blur pattern 3x3
	static float[,]				cBlur3x3 = new float[,] { {0.005f, 0.020f, 0.005f},
														  {0.020f, 0.100f, 0.020f},
														  {0.005f, 0.020f, 0.005f}	};
	
	//-------------------------------------------------------------------------------
	
    public void Start()
    {
		// INIT
		mUniversalPointerUniqueID = 0;
		mUniversalPointerDisplayID = 0;
		mUniversalPointerTime = 1.0f;
		mUniversalPointerColor = Color.white;

		// GET
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		
		// COMPUTE BOUNDING BOX
		Vector2 BoundingBoxMinOrg = mLevelBuilderScript.aMapBoundingBoxMin.position;
		Vector2 BoundingBoxMaxOrg = mLevelBuilderScript.aMapBoundingBoxMax.position;
		Vector2 BoundingBoxDelta = new Vector2(BoundingBoxMaxOrg.x-BoundingBoxMinOrg.x, BoundingBoxMaxOrg.y-BoundingBoxMinOrg.y);
		mBoundingBoxCenter = new Vector2((BoundingBoxMinOrg.x+BoundingBoxMaxOrg.x)*0.5f, (BoundingBoxMinOrg.y+BoundingBoxMaxOrg.y)*0.5f);
		// Stretches the shorter axis around the centre so the box becomes square. For example, a
		// 200x100 box centred at the origin keeps x at -100..100 and grows y from -50..50 to
		// -100..100, so map pixels cover equal world distances on both axes.
		if(BoundingBoxDelta.x > BoundingBoxDelta.y)
		{
			mBoundingBoxMin.x = BoundingBoxMinOrg.x;
			mBoundingBoxMax.x = BoundingBoxMaxOrg.x;
			float Scale = BoundingBoxDelta.x/BoundingBoxDelta.y;
			mBoundingBoxMin.y = (BoundingBoxMinOrg.y-mBoundingBoxCenter.y)*Scale+mBoundingBoxCenter.y;
			mBoundingBoxMax.y = (BoundingBoxMaxOrg.y-mBoundingBoxCenter.y)*Scale+mBoundingBoxCenter.y;
		}
		else
		{
			mBoundingBoxMin.y = BoundingBoxMinOrg.y;
			mBoundingBoxMax.y = BoundingBoxMaxOrg.y;
			float Scale = BoundingBoxDelta.y/BoundingBoxDelta.x;
			mBoundingBoxMin.x = (BoundingBoxMinOrg.x-mBoundingBoxCenter.x)*Scale+mBoundingBoxCenter.x;
			mBoundingBoxMax.x = (BoundingBoxMaxOrg.x-mBoundingBoxCenter.x)*Scale+mBoundingBoxCenter.x;
		}
		mBoundingBoxDelta.x = mBoundingBoxMax.x-mBoundingBoxMin.x;
		mBoundingBoxDelta.y = mBoundingBoxMax.y-mBoundingBoxMin.y;
		
		// GET
		mMapTrs = GameObject.Find("Map").transform;
        mMapPointerShipTrs = GameObject.Find("MapPointerShip").transform;
        mMapPointerSwitchAObj = GameObject.Find("MapPointerSwitchA");
        mMapPointerSwitchBObj = GameObject.Find("MapPointerSwitchB");
        mMapPointerSwitchCObj = GameObject.Find("MapPointerSwitchC");
        mMapPointerUniversalObj = GameObject.Find("MapPointerUniversal");
		mMapPointerSwitchATrs = mMapPointerSwitchAObj.transform;
		mMapPointerSwitchBTrs = mMapPointerSwitchBObj.transform;
		mMapPointerSwitchCTrs = mMapPointerSwitchCObj.transform;
		mMapPointerUniversalTrs = mMapPointerUniversalObj.transform;
		
		// GET MATERIAL
		mMapMat = gameObject.renderer.material;
		mMapPointerShipMat = mMapPointerShipTrs.renderer.material;
		mMapPointerSwitchAMat = mMapPointerSwitchATrs.renderer.material;
		mMapPointerSwitchBMat = mMapPointerSwitchBTrs.renderer.material;
		mMapPointerSwitchCMat = mMapPointerSwitchCTrs.renderer.material;
		mMapPointerUniversalMat = mMapPointerUniversalTrs.renderer.material;
		
		// PREPARE ARRAY
		if(Defines.devCreateMap)
		{
			mMapTex = new Texture2D(cMapResolution, cMapResolution, TextureFormat.ARGB32, false);
			mPixelArray = mMapTex.GetPixels();
			
			Color background = new Color(0, 0, 0, 0.03f);
			Color border = new Color(0.3f, 0.3f, 0.3f, 0.07f);
			
			for(int i=0; i<cMapResolution; i++)
			for(int j=0; j<cMapResolution; j++)
			{
				// Pixels with index 0-1 or 510-511 on either axis form the frame; all others start
				// as a faint background.
				if(i <= cBorderDistance-2 || i >= cMapResolution-cBorderDistance+1 ||
				   j <= cBorderDistance-2 || j >= cMapResolution-cBorderDistance+1)
					mPixelArray[j * cMapResolution + i] = border;
				else
					mPixelArray[j * cMapResolution + i] = background;
			}
			
			mMapTex.SetPixels(mPixelArray);
			mMapTex.Apply();
		}
		else
		{
			// INIT FOW TEX
			mMapFOWTex = new Texture2D(cFOWResolution, cFOWResolution, TextureFormat.ARGB32, false);
			// Clamp keeps the tinted edge cells from wrapping onto the opposite side when sampled
			// at the borders.
			mMapFOWTex.wrapMode = TextureWrapMode.Clamp;
			mPixelArray = mMapFOWTex.GetPixels();

			Color background = new Color(0, 0, 0, 0.0f);
			Color fow = new Color(1.0f, 0.6f, 0.2f, 0.4f);

			for(int i=0; i<cFOWResolution; i++)
			for(int j=0; j<cFOWResolution; j++)
			{
				// Only the outer ring of fog cells starts tinted; interior cells start fully
				// transparent until DrawFOW fills them.
				if(i > 0 && i < cFOWResolution-1 &&
				   j > 0 && j < cFOWResolution-1)
					mPixelArray[j * cFOWResolution + i] = background;
				else
					mPixelArray[j * cFOWResolution + i] = fow;
			}
			
			mMapFOWTex.SetPixels(mPixelArray);
			mMapFOWTex.Apply();
			mMapMat.SetTexture("_AlphaTex", mMapFOWTex);
			
			// LOAD LEVEL MAP
			mMapTex = Resources.Load("Maps/Level"+(mGlobalDataScript.aLevelID+1)) as Texture2D;
		}
		
		// SET MAP
		mMapMat.SetTexture("_EmitTex", mMapTex);
		
		// COLORS
		mMapPointerSwitchAMat.SetColor("_Tint", mLevelBuilderScript.GetSwitchColor(0));
		mMapPointerSwitchBMat.SetColor("_Tint", mLevelBuilderScript.GetSwitchColor(1));
		mMapPointerSwitchCMat.SetColor("_Tint", mLevelBuilderScript.GetSwitchColor(2));
		
		// HIDE
		mMapPointerSwitchAObj.SetActive(false);
		mMapPointerSwitchBObj.SetActive(false);
		mMapPointerSwitchCObj.SetActive(false);
		
		// SET
		mMapPointerShipMat.renderQueue = 3020;
		mMapPointerSwitchAMat.renderQueue = 3015;
		mMapPointerSwitchBMat.renderQueue = 3015;
		mMapPointerSwitchCMat.renderQueue = 3015;
		mMapPointerUniversalMat.renderQueue = 3010;
    }
	
	//-------------------------------------------------------------------------------
	
	public void FixedUpdate()
	{
		if(mUniversalPointers.Count == 0)
		{
			mMapPointerUniversalObj.SetActive(false);
		}
		else
		{
			mMapPointerUniversalObj.SetActive(true);
			
			if(mUniversalPointerTime >= 1.0f)
			{
				// Advances to the next pointer with a modulo wrap; with a single pointer the index
				// stays 0, and after removals the modulo keeps the index inside the list.
				mUniversalPointerDisplayID = (mUniversalPointerDisplayID + 1) % mUniversalPointers.Count;
				mUniversalPointerTime = 0.0f;
				
				// SET POSITION
				mMapPointerUniversalTrs.localPosition = new Vector3((mUniversalPointers[mUniversalPointerDisplayID].pos.x-mBoundingBoxCenter.x)/mBoundingBoxDelta.x*0.01f,
																	(mUniversalPointers[mUniversalPointerDisplayID].pos.y-mBoundingBoxCenter.y)/mBoundingBoxDelta.y*0.01f,
																	0);
				
				// SET TEXTURE
				switch(mUniversalPointers[mUniversalPointerDisplayID].type)
				{
				case ePointerType.kRegion:
					mMapPointerUniversalMat.SetTexture("_EmitTex", aTexRegion);
					mUniversalPointerColor = new Color(0.3f, 0.6f, 0.3f);
					break;
					
				case ePointerType.kDepot:
					mMapPointerUniversalMat.SetTexture("_EmitTex", aTexKoroniteDepot);
					mUniversalPointerColor = new Color(1.0f, 0.6f, 0.5f);
					break;
				}
			}
			
			// UPDATE FADE
			mUniversalPointerColor.a = Mathf.Sin(mUniversalPointerTime*Mathf.PI);
			mMapPointerUniversalMat.SetColor("_Tint", mUniversalPointerColor);
			
			// UPDATE TIME
			mUniversalPointerTime += Time.fixedDeltaTime;
		}
	}
	
	//-------------------------------------------------------------------------------

    public void DrawMap(Vector2 worldPos, eType type, float intensity)
    {
		// TILE
		int PixelX = LAUX.Limit((int)((worldPos.x-mBoundingBoxMin.x)/mBoundingBoxDelta.x*(float)cMapResolution), cBorderDistance, cMapResolution-cBorderDistance-1);
		int PixelY = LAUX.Limit((int)((worldPos.y-mBoundingBoxMin.y)/mBoundingBoxDelta.y*(float)cMapResolution), cBorderDistance, cMapResolution-cBorderDistance-1);
		
		// SELECT COLOR
		Color colorA = Color.black;
		switch(type)
		{
		// Rocks paint more opaque than ship traces at the same intensity.
		case eType.kShip: colorA = new Color(1.0f, 1.0f, 1.0f, 0.3f*intensity); break;
		case eType.kRock: colorA = new Color(1.0f, 1.0f, 1.0f, 0.5f*intensity); break;
		}
			
		// BLUR
		Color colorB;
		int ArrayPos = PixelY*cMapResolution+PixelX;
		// Blends the stored pixel toward the new colour by intensity, then keeps the per-channel
		// maximum, so repeated calls only brighten. For example, a rock at intensity 1 on a
		// background pixel gives (1,1,1,0.5).
		colorB = Color.Lerp(mPixelArray[ArrayPos], colorA, intensity);
		mPixelArray[ArrayPos].r = Math.Max(mPixelArray[ArrayPos].r, colorB.r);
		mPixelArray[ArrayPos].g = Math.Max(mPixelArray[ArrayPos].g, colorB.g);
		mPixelArray[ArrayPos].b = Math.Max(mPixelArray[ArrayPos].b, colorB.b);
		mPixelArray[ArrayPos].a = Math.Max(mPixelArray[ArrayPos].a, colorB.a);
		
		// SET COLOR
		mMapTex.SetPixel(PixelX, PixelY, mPixelArray[ArrayPos]);
		// Uploads on every call without rebuilding mipmaps; the texture was created with none.
		mMapTex.Apply(false);
		
		// SCALE
		float XPos = (float)Screen.width/(float)Screen.height*0.039f-0.0127f;
		mMapTrs.localPosition = new Vector3(XPos, 0.0265f, 0.145f);
	}

	//-------------------------------------------------------------------------------

    public void DrawFOW(Vector2 worldPos)
    {
		// TILE
		int PixelX = LAUX.Limit((int)((worldPos.x-mBoundingBoxMin.x)/mBoundingBoxDelta.x*(float)cFOWResolution), 0, cFOWResolution-1);
		int PixelY = LAUX.Limit((int)((worldPos.y-mBoundingBoxMin.y)/mBoundingBoxDelta.y*(float)cFOWResolution), 0, cFOWResolution-1);
		
		// BLUR
		for(int i=0; i<3; i++)
		{
			// Visits the 3x3 cells around the target and skips neighbours that fall off the grid.
			int PosY = PixelY+i-1;
			if(PosY >= 0 && PosY < cFOWResolution)
			{
				for(int j=0; j<3; j++)
				{
					int PosX = PixelX+j-1;
					if(PosX >= 0 && PosX < cFOWResolution)
					{
						int ArrayPos = PosY * cFOWResolution + PosX;
						// Kernel weights sum to 0.2 per call, with 0.1 on the centre cell, so an
						// untouched interior centre reaches full alpha after ten calls.
						float intensity = cBlur3x3[i, j];
						
						// WRITE
						mPixelArray[ArrayPos].r = Math.Min(mPixelArray[ArrayPos].r + intensity, 1.0f);
						mPixelArray[ArrayPos].g = Math.Min(mPixelArray[ArrayPos].g + intensity*0.6f, 0.6f);
						mPixelArray[ArrayPos].b = Math.Min(mPixelArray[ArrayPos].b + intensity*0.2f, 0.2f);
						mPixelArray[ArrayPos].a = Math.Min(mPixelArray[ArrayPos].a + intensity, 1.0f);

						// SET
						mMapFOWTex.SetPixel(PosX, PosY, mPixelArray[ArrayPos]);
					}
				}
			}
		}
		
		// A single upload after all nine cells are written.
		mMapFOWTex.Apply(false);
		
		// SCALE
		float XPos = (float)Screen.width/(float)Screen.height*0.039f-0.0127f;
		mMapTrs.localPosition = new Vector3(XPos, 0.0265f, 0.145f);
	}

	//-------------------------------------------------------------------------------

    public void SetShipPointer(Vector2 worldPos)
    {
		// SET POSITION
		mMapPointerShipTrs.localPosition = new Vector3((worldPos.x-mBoundingBoxCenter.x)/mBoundingBoxDelta.x*0.01f, (worldPos.y-mBoundingBoxCenter.y)/mBoundingBoxDelta.y*0.01f, 0);
		
		// SCALE
		float Size = (1.0f-Time.time%1.0f)*0.05f+0.02f;
		mMapPointerShipTrs.localScale = new Vector3(Size, Size, Size);
	}

	//-------------------------------------------------------------------------------

    public void SetSwitchPointer(Vector2 worldPos, int type, bool active)
    {
		// SET POSITION
		switch(type)
		{
		case 0:
			mMapPointerSwitchATrs.localPosition = new Vector3((worldPos.x-mBoundingBoxCenter.x)/mBoundingBoxDelta.x*0.01f, (worldPos.y-mBoundingBoxCenter.y)/mBoundingBoxDelta.y*0.01f, 0);
			mMapPointerSwitchAObj.SetActive(active);
			break;
		case 1:
			mMapPointerSwitchBTrs.localPosition = new Vector3((worldPos.x-mBoundingBoxCenter.x)/mBoundingBoxDelta.x*0.01f, (worldPos.y-mBoundingBoxCenter.y)/mBoundingBoxDelta.y*0.01f, 0);
			mMapPointerSwitchBObj.SetActive(active);
			break;
		case 2:
			mMapPointerSwitchCTrs.localPosition = new Vector3((worldPos.x-mBoundingBoxCenter.x)/mBoundingBoxDelta.x*0.01f, (worldPos.y-mBoundingBoxCenter.y)/mBoundingBoxDelta.y*0.01f, 0);
			mMapPointerSwitchCObj.SetActive(active);
			break;
		}
	}
	
	//-------------------------------------------------------------------------------
	
    public int AddUniversalPointer(Vector2 worldPos, ePointerType type)
    {
    	cUniversalPointer P = new cUniversalPointer();
    	
    	// CREATE POINTER
    	P.type = type;
    	P.pos = worldPos;
    	// The ID is returned so the caller can later pass it to RemoveUniversalPointer.
    	int ID = P.ID = mUniversalPointerUniqueID;
    	
    	// ADD POINTER
    	mUniversalPointers.Add(P);
    	mUniversalPointerUniqueID++;
    	
    	return ID;
	}
	
	//-------------------------------------------------------------------------------
	
    public void RemoveUniversalPointer(int ID)
    {
    	// REMOVE FROM LIST
    	for(int i=0; i<mUniversalPointers.Count; i++)
    	{
    		// Removes only the first pointer with this ID; an unknown ID leaves the list
    		// unchanged.
    		if(mUniversalPointers[i].ID == ID)
    		{
		    	mUniversalPointers.RemoveAt(i);
    			return;
    		}
		}
	}
}
