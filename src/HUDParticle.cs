/*
 * Draws 100 thin vertical streaks that drift down the screen as a HUD effect. Start seeds each
 * streak's height from the noise source, and FixedUpdate moves it down at a rate set by its index.
 * Draw places and tints the streaks, so it needs Start to have run and must be called during an
 * OnGUI pass.
 */
using UnityEngine;

public class HUDParticle : MonoBehaviour {

	// ***************************************************************
	private const int cNumParticles = 100;

	// ***************************************************************
	public Texture aTexDot;

	// ***************************************************************
	private float[] mParticles;
	private LNoise mNoise = new LNoise();

	// ***************************************************************
	// The Start method is responsible to reset variables
	// ***************************************************************
	public void Start() {
		mParticles = new float[ cNumParticles ];
		for ( int tmpI = 0; tmpI < cNumParticles; tmpI++ ) {
			mParticles[ tmpI ] = mNoise.RandomNumberNorm( tmpI + 1234 );
		}
	}

	// ***************************************************************
	// Process Particles
	// ***************************************************************
	public void FixedUpdate() {
		
		for ( int tmpI = 0; tmpI < cNumParticles; tmpI++ ) {
			// The speed term depends only on the index and not on time, so each streak keeps a
			// constant fall rate of its own.
			mParticles[ tmpI ] += Time.fixedDeltaTime * ( mNoise.RandomNumber( tmpI + 2345 ) * 0.1f + 0.3f );
		}
	}

	// ***************************************************************
	// Draw Particles
	// ***************************************************************
	public void Draw( float alphaFactor ) {
		
		for ( int tmpI = 0; tmpI < cNumParticles; tmpI++ ) {
			float tmpX = mNoise.RandomNumberNorm(tmpI ) * Screen.width;
			// Wrapping at 1.2 and subtracting 0.1 makes a non-negative value start 0.1 screen
			// heights above the top and run 0.1 below the bottom before it reappears; a value of
			// 1.3 wraps to 0.1 and maps to y = 0.
			float tmpY = ( mParticles[ tmpI ] % 1.2f - 0.1f ) * Screen.height;
			// Adding the index to the time puts each streak's flicker out of step with the others,
			// and alphaFactor scales the whole effect.
			GUI.color = new Color( 1.0f, 1.0f, 1.0f, alphaFactor * ( mNoise.Interpolation( Time.time * 3.33f + tmpI, LNoise.eInterpolation.kLinear ) * 0.05f + 0.1f ) );

			GUI.DrawTexture( new Rect( tmpX, tmpY, 3.0f, 48.0f ), aTexDot );
		}
	}
 }
