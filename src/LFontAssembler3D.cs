/*
 * Builds text as a row of mesh objects cloned from a font object whose children are named "c" plus
 * a character code from 0 to 255. The constructor caches each child and its half-width, and
 * BuildCharGroup lays copies side by side under a new parent, then centres the row on that
 * parent's origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class LFontAssembler3D
{
	private GameObject mFontObj;
	private float mSpaceWidth;
	private float mCharSpacing;
	
	private float[] mCharWidth 			= new float[256];
	private GameObject[] mCharObjs 		= new GameObject[256];
	
	public LFontAssembler3D( GameObject fontObj )
	{
		mFontObj = fontObj;
		float total = 0;
		int count = 0;
		for ( int i = 0; i < 256; i++ )
		{
			Transform charObj = mFontObj.transform.FindChild ( "c" + i );
			if ( charObj != null )
			{
				mCharObjs[i] = charObj.gameObject;			
				// extents.x is half the mesh width, so a glyph 2 units wide stores 1.
				mCharWidth[i] = charObj.GetComponent<MeshFilter>( ).mesh.bounds.extents.x;
				count++;
				total += mCharWidth[i];
			}
			else
			{
				mCharObjs[i] = null;			
			}
		}
		
		if ( count > 0 )
		{
			// With no children found, the space width and spacing stay 0.
			mSpaceWidth = total / count; // blanket space width
			mCharSpacing = mSpaceWidth * 0.2f;
		}
	}
	
	public GameObject BuildCharGroup( string text )
	{
		GameObject textObj = new GameObject( "text" );
		List<Transform> charObjs = new List<Transform>( );
		char c;
		float totalPos = 0f;
		foreach ( var v in text )
		{
			// Spaces advance without the extra spacing, and codes above 255 or without a glyph are
			// skipped.
			c = (char)v;
			if ( c == ' ' )
			{
				totalPos 	+= mSpaceWidth;
			}
			else if ( c < mCharObjs.Length && mCharObjs[c] != null )
			{
				var obj 	= Object.Instantiate( mCharObjs[c] ) as GameObject;
				var trans 	= obj.transform;
				charObjs.Add( trans );
				trans.localPosition = new Vector3( totalPos + mCharWidth[c], 0f, 0f );
				totalPos 	+= mCharWidth[c] * 2f + mCharSpacing;
				trans.parent = textObj.transform;
			}
		}
		
		totalPos -= mCharSpacing;
		
		// Trace with two glyphs of half-width 1 and spacing 0.2: centres land at 1 and 3.2, the
		// row width is 4.2, and the offset of -2.1 moves them to -1.1 and 1.1.
		Vector3 offset = new Vector3( -totalPos * 0.5f, 0f, 0f );
		foreach ( var v in charObjs )
		{
			v.Translate( offset );
		}
		return textObj;
	}
	
	public void SetCharSpacing( float spacing )
	{
		mCharSpacing = spacing;
	}
	
	public void SetSpaceWidth ( float width )
	{
		mSpaceWidth = width;
	}
}
