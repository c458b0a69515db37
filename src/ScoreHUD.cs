/*
 * Runs the score screen shown after a level. Rows for each scoring category count up one after
 * another, the running total is checked against per-level trophy thresholds, and a continue button
 * leads to the next scene. Start reads the level results from the GlobalData object and builds one
 * cScoreEntry per category, and each entry owns its own fade, count and drop animation.
 * FixedUpdate drives the screen fade, starts each row once the row above has begun dropping,
 * advances every row, and decays the shake and trophy flash timers. OnGUI draws everything from
 * that shared state, sums the row scores, updates the stored highscore and, once the last row has
 * finished, handles the continue button that starts the fade-out and the scene load in
 * FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////
// manages score hud scene
////////////////////////////////////////////////////////
public class ScoreHUD : MonoBehaviour
{
    // prefdefined states
    enum eFadeMode { kNone, kFadeIn, kFadeOut };
    /// <summary>
    /// Scene to load once the fade-out reaches zero; while this is kNone the switch in FixedUpdate
    /// loads nothing.
    /// </summary>
    enum eTargetScene { kNone, kDebriefing };

	/// <summary>
	/// One animated score row: it fades in, counts from zero to its target, shrinks back into place
	/// and then stays finished. Compute advances it on the fixed step and Draw renders its current
	/// look from the same fields.
	/// </summary>
	public class cScoreEntry
	{
        /// <summary>
        /// Every row starts inactive with count, fade and drop at zero and its delay counter full,
        /// so the first count tick comes only after one full delay has run down.
        /// </summary>
        public cScoreEntry( int posX, int posY, int targetCount, int countStep, int scoreFactor, float countDelay, string label, bool hasNavTrophy, GUIStyle styleTextRightCenter, GUIStyle styleTextTinyLeftCenter, MenuSFXControl sfxControlScript, Texture texTrophyPerfect )
		{
			mPosX = posX;
			mPosY = posY;
			mTargetCount = targetCount;
            mCountStep = countStep;
            mCount = 0;
            mScoreFactor = scoreFactor;
			mCountDelay = countDelay;
			mDelayCounter = countDelay;
            mLabel = label;
            mHasNavTrophy = hasNavTrophy;
            mState = eState.kInactive;
            mStyleTextRightCenter = styleTextRightCenter;
            mStyleTextTinyLeftCenter = styleTextTinyLeftCenter;
            mFade = 0.0f;
            mDrop = 0.0f;
            mDropped = false;
            mNavTrophyFade = 0.0f;
            mSFXControlScript = sfxControlScript;
            mTexTrophyPerfect = texTrophyPerfect;
		}

        public void SetState( eState state ) { mState = state; }
        public eState GetState() { return( mState ); }
        public int GetPosY() { return( mPosY ); }
        
        /// <summary>
        /// This is the score reached so far, not the final one: while counting it grows with
        /// mCount, e.g. count 14 with factor 50 gives 700.
        /// </summary>
        public int GetScore() { return( mCount * mScoreFactor ); }
        
        /// <summary>
        /// Read-and-clear flag: returns true on the first call after the drop animation ends and
        /// false on later calls, so the caller reacts to each drop once.
        /// </summary>
        public bool Dropped() { bool drop = mDropped; mDropped = false; return( drop ); }
        
        /// <summary>
        /// States advance in declared order inside Compute; a row leaves kInactive only when its
        /// owner sets kFadeIn.
        /// </summary>
        public enum eState { kInactive, kFadeIn, kCounting, kDropDown, kFinished };
        
        /// <summary>
        /// Advances the row by one fixed step; speedup multiplies every rate by 8, so a touch or
        /// held button fast-forwards the animation.
        /// </summary>
        public void Compute( bool speedup )
        {
            int multiplier = 1;
            if( speedup ) { multiplier = 8; }
            
            switch( mState )
            {
                case eState.kFadeIn: 
                    // Fade-in takes half a second at normal speed; with a fixed step of 0.02 s
                    // that is 25 steps, or 4 steps (0.32, 0.64, 0.96, 1.0) when sped up.
                    mFade = Mathf.Min( mFade + Time.fixedDeltaTime * 2.0f * multiplier, 1.0f );
                    // The Min clamp above makes this exact comparison with 1.0 reliable.
                    if( mFade == 1.0f ) { mState = eState.kCounting; }
                break;
                
                case eState.kCounting:
                    // A tick fires when the delay counter has run out, then the counter is
                    // refilled; with a 0.05 delay and a 0.02 step the counter goes 0.05, 0, tick,
                    // so a tick comes every second step.
                    if( mDelayCounter <= 0.0f ) { 
                        // The clamp stops the count at the target even when the step overshoots,
                        // e.g. target 23 with step 5 counts 5, 10, 15, 20, 23.
                        mCount = Mathf.Min( mCount + mCountStep * multiplier, mTargetCount );
                        mDelayCounter = mCountDelay;
                        // sfx
                        mSFXControlScript.PlayScoreCount();
                    } else {
                        // The decrement is at least 0.05 per step, so delays of 0.05 or less tick
                        // every second step however small the fixed step is; sped up with a 0.02
                        // step it is 0.16, so a 0.3 delay runs 0.3, 0.14, -0.02 and ticks on the
                        // third step.
                        mDelayCounter -= Mathf.Max( Time.fixedDeltaTime * multiplier, 0.05f );
                    }
                    
                    // Checked on every step, even one that only decremented the counter, so a row
                    // whose target is zero goes straight to the drop with the bell but no count
                    // sound.
                    if( mCount == mTargetCount ) { 
                        // sfx
                        mSFXControlScript.PlayScoreBell();
                        mState = eState.kDropDown; 
                    }
                break;
                
                case eState.kDropDown: 
                    // The drop lasts a third of a second at normal speed; mDrop drives the shrink
                    // and the colour change in Draw.
                    mDrop = Mathf.Min( mDrop + Time.fixedDeltaTime * 3.0f * multiplier, 1.0f );  
                    if( mDrop == 1.0f ) { 
                        mState = eState.kFinished; 
                        // Set only on this transition, so Dropped reports each drop once; the
                        // owner turns it into a screen shake.
                        mDropped = true; 
                        // sfx
                        mSFXControlScript.PlayScoreDrop(); 
                    }
                    
                break;
                
                case eState.kFinished: 
                    // Once finished, the nav trophy icon fades in over one second at normal speed
                    // and then stays at full alpha.
                    mNavTrophyFade = Mathf.Min( mNavTrophyFade + Time.fixedDeltaTime * multiplier, 1.0f ); 
                    break;
            }
        }
        
        /// <summary>
        /// Draws the row in the current GUI matrix, shifted by the given offset; fade is the
        /// screen-wide alpha and is combined with the row's own fade-in.
        /// </summary>
        public void Draw( int posOffsetX, int posOffsetY, float fade )
        {
            // Row alpha is the product of both fades, e.g. screen 1.0 and row 0.5 give 0.5.
            fade *= mFade;
            Color myTextColor = new Color( 1.0f, 1.0f, 1.0f, fade );
            // The highlight colour starts fully transparent, so the highlight is only visible
            // while the row is fading in, counting or dropping.
            Color me2TextColor = new Color( 1.0f, 0.8f, 0.2f, 0.0f );
            // Active rows are tinted yellow and get a half-transparent highlight behind them.
            if( mState == eState.kFadeIn || mState == eState.kCounting ) {
                myTextColor = new Color( 1.0f, 0.9f, 0.3f, fade );
                me2TextColor = new Color( 1.0f, 0.8f, 0.2f, fade * 0.5f );
            }
            // While dropping, the text blends from the yellow tint to white and the highlight
            // fades out as mDrop goes from 0 to 1.
            if( mState == eState.kDropDown ) {
                myTextColor = Color.Lerp( new Color( 1.0f, 0.9f, 0.3f, fade ), new Color( 1.0f, 1.0f, 1.0f, fade ), mDrop );
                me2TextColor = new Color( 1.0f, 0.8f, 0.2f, (1.0f - mDrop) * 0.5f );                
            }
            
            // ScaleAroundPivot changes GUI.matrix, so the incoming matrix (the HUD scale set in
            // OnGUI) is saved here and restored at the end; without that the row's zoom would
            // carry over into everything drawn after it.
            Matrix4x4 backupMatrix = GUI.matrix;
            
            float myScale = 1.0f;
            if( mState == eState.kFadeIn ) { myScale = 1.25f; }
            if( mState == eState.kCounting ) { myScale = 1.25f; }
            // Active rows are drawn 25% larger and shrink back to normal size during the drop,
            // e.g. mDrop 0.4 gives a scale of 1.15.
            if( mState == eState.kDropDown ) { myScale = 1.25f - mDrop * 0.25f; }
            
            // The pivot is the screen's horizontal centre at about the vertical middle of the
            // 23-pixel-high row, so the row grows and shrinks in place.
            GUIUtility.ScaleAroundPivot( new Vector2( myScale, myScale ), new Vector2( Screen.width * 0.5f, mPosY + 12 ));
            
            GUI.color = me2TextColor; 
            // Highlight area 440 wide and centred on the screen, drawn with no text behind the row
            // and tinted by me2TextColor.
            GUI.Label( new Rect( Screen.width / 2 - 220 + posOffsetX, mPosY - 3 + posOffsetY, 440, 30 ), System.String.Empty );           
            
            GUI.color = myTextColor; 
            GUI.Box( new Rect( mPosX + posOffsetX, mPosY + posOffsetY, 178, 23 ), mLabel, mStyleTextRightCenter );
            // The columns share the row origin: the label box spans 0 to 178, the count box ends
            // at 268, the factor starts at 280 and the total box ends at 420. The format groups
            // thousands and prints 0 for zero, e.g. 1234567 becomes 1,234,567 with the current
            // culture's separator.
            GUI.Box( new Rect( mPosX + 150 + posOffsetX, mPosY + posOffsetY, 118, 23 ), mCount.ToString( "###,###,##0" ), mStyleTextRightCenter );
            
            // multiplier
            GUI.Box( new Rect( mPosX + 280 + posOffsetX, mPosY + posOffsetY + 2, 118, 23 ), "x " + mScoreFactor.ToString( "###,###,##0" ), mStyleTextTinyLeftCenter );
            // The row total is recomputed from the current count, so it grows while the row
            // counts.
            GUI.Box( new Rect( mPosX + 330 + posOffsetX, mPosY + posOffsetY, 90, 23 ), (mCount * mScoreFactor).ToString( "###,###,##0" ), mStyleTextRightCenter );
            
            // navigation mastery perfect trophy
            if( mHasNavTrophy ) {           
                Color myColor = GUI.color;
                // The trophy takes the row fade times its own fade, which starts only after the
                // row finishes; the previous colour is put back so later GUI calls keep the row's
                // text colour.
                GUI.color = new Color( 1.0f, 1.0f, 1.0f, mNavTrophyFade * fade );          
                GUI.DrawTexture( new Rect( mPosX + 190 + posOffsetX, mPosY + posOffsetY + 2, 20, 20 ), mTexTrophyPerfect, ScaleMode.ScaleToFit, true );         
                GUI.color = myColor; 
            }
            
            // Restoring the saved matrix undoes this row's scale before the next row is drawn.
            GUI.matrix = backupMatrix;                     
        }
        
        private int 			    mPosX;
        private int 			    mPosY;
        private int 			    mTargetCount;
        private int 			    mCountStep;
        /// <summary>
        /// Displayed count, from 0 up to mTargetCount.
        /// </summary>
        private int 			    mCount;
        private int                 mScoreFactor;
		private float 			    mCountDelay;                        // delay between count steps
		private float 			    mDelayCounter;                      // count the counting until trigger
        private string              mLabel;
        private bool                mHasNavTrophy;
        private eState              mState;
        private GUIStyle            mStyleTextRightCenter;
        private GUIStyle            mStyleTextTinyLeftCenter;
        /// <summary>
        /// Fade-in progress from 0 to 1, also multiplied into the row's draw alpha.
        /// </summary>
        private float               mFade;
        /// <summary>
        /// Drop progress from 0 to 1.
        /// </summary>
        private float               mDrop;
        /// <summary>
        /// True from the end of the drop until Dropped() is next called.
        /// </summary>
        private bool                mDropped;
        /// <summary>
        /// Alpha of the nav trophy icon; it rises only in kFinished.
        /// </summary>
        private float               mNavTrophyFade;
        private MenuSFXControl      mSFXControlScript;
        private Texture             mTexTrophyPerfect;
	};

    public GUISkin                  aMenuSkin;
    public Texture                  aTexBackground;
    public Texture                  aTexSeparator;
    public Texture                  aTexTrophyNone;
    public Texture                  aTexTrophyBronze;
    public Texture                  aTexTrophySilver;
    public Texture                  aTexTrophyGold;
    public Texture                  aTexTrophyPlatin;
    public Texture                  aTexTrophyPlatinNone;
    public Texture                  aTexTrophyPerfect;
    public Texture                  aTexButtonSheetA;
    public Texture                  aTexButtonSheetB;
    public Texture                  aTexCursor;

    /// <summary>
    /// Screen-wide fade from 0 to 1; it is the alpha of all drawing and, during fade-out, scales
    /// the audio volume.
    /// </summary>
    private float                   mScreenFade;
    private eFadeMode               mFadeMode;
    private eTargetScene            mTargetScene;

    /// <summary>
    /// Remaining shake time in seconds, which also scales the shake amplitude; it is set to 0.25
    /// when a row lands.
    /// </summary>
    private float                   mRumble;
    private int                     mLevelID;                           // current level-index
    /// <summary>
    /// Highest trophy tier already announced: 0 none, 1 bronze, 2 silver, 3 gold, 4 platinum. It
    /// only rises, so each tier's sound and flash play at most once.
    /// </summary>
    private int                     mTrophyCount;                       // needed for custom sfx control
    /// <summary>
    /// Flash timers per trophy tier: ScoreLine sets one to 1 when the running score first reaches
    /// that tier, and FixedUpdate decays it by one per second.
    /// </summary>
    private float                   mBronzeTrophyFade;
    private float                   mSilverTrophyFade;
    private float                   mGoldTrophyFade;
    private float                   mPlatinTrophyFade;
    private int                     mDifficultyLevel;
    /// <summary>
    /// Difficulty multiplier that scales every row's factor and every trophy threshold alike, so
    /// for a positive factor the same results reach the same trophies on every difficulty.
    /// </summary>
    private int                     mScoreFactor;

    /// <summary>
    /// Rows in display order; FixedUpdate relies on this order to start each row after the one
    /// before it.
    /// </summary>
    private List<cScoreEntry>       mScoreEntries = new List<cScoreEntry>();
    
    private LevelData               mLevelData = new LevelData();
    private bool                    mLoadTriggered;
    /// <summary>
    /// Set once in OnGUI when the last row finishes; it enables the continue button.
    /// </summary>
    private bool                    mFinishedScoreCount;
    
    private GUIStyle                mGUIStyleTextRightCenter;
    private GUIStyle                mGUIStyleTextTinyLeftCenter;
    
    private GlobalData              mGlobalDataScript;
    private MenuSFXControl          mSFXControlScript;
    private MenuMusicControl        mMusicControlScript;

    private LNoise                  mNoise = new LNoise();
    
    private LGUITexture             mGUITitle;
    private LGUIButton              mGUIButtonContinue;

    
    ////////////////////////////////////////////////////////
    // unity default functions
    ////////////////////////////////////////////////////////
    
    public void Start()
    {
        // The shared game state and the menu audio components are all taken from the object named
        // GlobalData, and everything below reads from them.
        GameObject globalData = GameObject.Find( "GlobalData" );
        mGlobalDataScript = globalData.GetComponent( "GlobalData" ) as GlobalData;
        mSFXControlScript = globalData.GetComponent( "MenuSFXControl" ) as MenuSFXControl;
        mMusicControlScript = globalData.GetComponent( "MenuMusicControl" ) as MenuMusicControl;
        
        // The row text styles come from the menu skin and are handed to every row.
        mGUIStyleTextRightCenter = aMenuSkin.FindStyle( "textRightCenter" );
        mGUIStyleTextTinyLeftCenter = aMenuSkin.FindStyle( "textTinyLeftCenter" );
    
        // fading of translucent layer over the entire screen
        mScreenFade = 0.0f;
        // The screen fades in first; no row starts until this fade-in completes.
        mFadeMode = eFadeMode.kFadeIn;
        mTargetScene = eTargetScene.kNone;
        
        mRumble = 0.0f;
        
        // get current level-index from global data
        mLevelID = mGlobalDataScript.aLevelID;
        
        mTrophyCount = 0;
        mBronzeTrophyFade = 0.0f;
        mSilverTrophyFade = 0.0f;
        mGoldTrophyFade = 0.0f;
        mPlatinTrophyFade = 0.0f;
        
        mLoadTriggered = false;
        mFinishedScoreCount = false;
        
        mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
        // The difficulty level indexes the score factor table directly.
        mScoreFactor = Defines.difficultyScoreFactor[ mDifficultyLevel ];
        			
		// re-activate audio listener
        GameObject myAudioListener = LAUX.FindGameObject( "AudioListenerRuntime" );
		if( myAudioListener != null ) { myAudioListener.active = true; }	
        
        // test-score-entries
        int posX = Screen.width / 2 - 210;
        // Rows are laid out from a point left of and above the screen centre, one row every 22
        // pixels downward; these are unscaled layout coordinates that OnGUI's HUD scale maps to
        // the screen.
        int posY = Screen.height / 2 - 155;
        // navigation mastery
        int navCount = System.Math.Max( mLevelData.mLevelArray[ mLevelID ].maxDamage - mGlobalDataScript.aDamageTaken, 0 );
        // The navigation row counts the damage margin left (maxDamage minus damage taken, not
        // below zero) five per tick, e.g. maxDamage 100 and 30 damage give 70, counted in 14
        // ticks.
        int navCountStep = 5;
        // Each row's factor is its category's base score times the difficulty factor, so a row
        // scores count times base times difficulty.
        int navScoreFactor = Defines.scoreNavigationMastery * mScoreFactor;
        float navCountDelay = 0.05f;
        string navLabel = "NAVIGATION MASTERY";
        // The perfect trophy icon is shown on this row only for a run without damage.
        bool navPerfectTrophy = mGlobalDataScript.aDamageTaken == 0;
        mScoreEntries.Add( new cScoreEntry( posX, posY,  
                                            navCount, 
                                            navCountStep, 
                                            navScoreFactor,
                                            navCountDelay, 
                                            navLabel, 
                                            navPerfectTrophy,
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // koronite
        int koroCount = mGlobalDataScript.aKoronite;
        // Koronite counts in steps of 50, so a large amount finishes in few ticks; the step
        // changes only the animation, not the row's score.
        int koroCountStep = 50;
        int koroScoreFactor = Defines.scoreKoronite * mScoreFactor;
        float koroCountDelay = 0.05f;
        string koroLabel = "KORONITE";         
        mScoreEntries.Add( new cScoreEntry( posX, posY + 22,  
                                            koroCount, 
                                            koroCountStep, 
                                            koroScoreFactor,
                                            koroCountDelay, 
                                            koroLabel, 
                                            false,
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // limpet mines
        int limpCount = mGlobalDataScript.aLimpetMines + mGlobalDataScript.aProximityMines;
        // Limpet and proximity mines are counted together in one row.
        int limpCountStep = 1;
        int limpScoreFactor = Defines.scoreMine * mScoreFactor;
        float LimpCountDelay = 0.1f;
        string limpLabel = "MINES";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 44, 
                                            limpCount, 
                                            limpCountStep, 
                                            limpScoreFactor,
                                            LimpCountDelay, 
                                            limpLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // t-drones
        int dronesCount = mGlobalDataScript.aTDrones;
        int dronesCountStep = 1;
        int dronesScoreFactor = Defines.scoreTDrone * mScoreFactor;
        float dronesCountDelay = 0.3f;
        string dronesLabel = "T-DRONES COLLECTED";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 66, 
                                            dronesCount, 
                                            dronesCountStep, 
                                            dronesScoreFactor,
                                            dronesCountDelay, 
                                            dronesLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // dna probes
        int fossilsCount = mGlobalDataScript.aFossils + mGlobalDataScript.aMasterFossils;
        // Normal and master fossils share one row.
        int fossilsCountStep = 1;
        int fossilsScoreFactor = Defines.scoreFossil * mScoreFactor;
        float fossilsCountDelay = 0.3f;
        string fossilsLabel = "DNA PROBES";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 88, 
                                            fossilsCount, 
                                            fossilsCountStep, 
                                            fossilsScoreFactor,
                                            fossilsCountDelay, 
                                            fossilsLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // scanner
        int scannerCount = mGlobalDataScript.aScanner;
        int scannerCountStep = 1;
        int scannerScoreFactor = Defines.scoreScanner * mScoreFactor;
        float scannerCountDelay = 0.3f;
        string scannerLabel = "SCANNER PASSED";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 110, 
                                            scannerCount, 
                                            scannerCountStep, 
                                            scannerScoreFactor,
                                            scannerCountDelay, 
                                            scannerLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // activator
        int activatorCount = mGlobalDataScript.aActivator;
        int activatorCountStep = 1;
        int activatorScoreFactor = Defines.scoreActivator * mScoreFactor;
        float activatorCountDelay = 0.3f;
        string activatorLabel = "REACTOR ACTIVATED";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 132, 
                                            activatorCount, 
                                            activatorCountStep, 
                                            activatorScoreFactor,
                                            activatorCountDelay, 
                                            activatorLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // relics
        int relicsCount = mGlobalDataScript.aRelics;
        int relicsCountStep = 1;
        int relicsScoreFactor = Defines.scoreRelic * mScoreFactor;
        float relicsCountDelay = 0.3f;
        string relicsLabel = "RELIC";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 154, 
                                            relicsCount, 
                                            relicsCountStep, 
                                            relicsScoreFactor,
                                            relicsCountDelay, 
                                            relicsLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // artifact-fragments
        int artifactsCount = mGlobalDataScript.aArtifactFragments;
        int artifactsCountStep = 1;
        int artifactsScoreFactor = Defines.scoreArtifactFragment * mScoreFactor;
        float artifactsCountDelay = 0.3f;
        string artifactsLabel = "ARTIFACT";                                            
        mScoreEntries.Add( new cScoreEntry( posX, posY + 176, 
                                            artifactsCount, 
                                            artifactsCountStep, 
                                            artifactsScoreFactor,
                                            artifactsCountDelay, 
                                            artifactsLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
        // ancient-door
        int ancientdoorCount = mGlobalDataScript.aAncientDoors;
        int ancientdoorCountStep = 1;
        int ancientdoorScoreFactor = Defines.scoreAncientDoor * mScoreFactor;
        float ancientdoorCountDelay = 0.3f;
        string ancientdoorLabel = "ANCIENT DISCOVERY";
        mScoreEntries.Add( new cScoreEntry( posX, posY + 198, 
                                            ancientdoorCount, 
                                            ancientdoorCountStep, 
                                            ancientdoorScoreFactor,
                                            ancientdoorCountDelay, 
                                            ancientdoorLabel, 
                                            false, 
                                            mGUIStyleTextRightCenter, mGUIStyleTextTinyLeftCenter,
                                            mSFXControlScript,
                                            aTexTrophyPerfect ) );
                
        // start music
		mMusicControlScript.PlayCreditsTune();	
		// Set Audio Volume
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
        // fadein effect
        mSFXControlScript.PlayMenuFadeIn();
        
        // create buttons
        mGUITitle = new LGUITexture( new Vector2( 0, -200 ),
                                    new Vector2( 256, 50 ),
                                    aTexButtonSheetB,
                                    Defines.guiTitleScoreCrd );
                                    
        // The button art comes from sheet A at the region given by Defines.guiButtonContinueCrd;
        // the title uses sheet B.
        mGUIButtonContinue = new LGUIButton( new Vector2( 0, 200 ),
                                    new Vector2( 185, 50 ),
                                    aTexButtonSheetA,
                                    aTexButtonSheetA,
                                    aTexButtonSheetA,
                                    Defines.guiButtonContinueCrd );
                                        
        mGUIButtonContinue.SetRegionType( LGUIButton.eRegionType.kBox, 1.0f );
        // Only the last sound slot is given a callback, the menu navigation sound; the others are
        // passed as null.
        mGUIButtonContinue.SetSoundCB( null, null, null, mSFXControlScript.PlayMenuNavigation );
        mGUIButtonContinue.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, 
                                                      true,
                                                      Defines.guiImpulseColor,
                                                      Color.white,
                                                      Defines.guiImpulseSpeed,
                                                      Defines.guiImpulseGap,
                                                      0.8f );
        mGUIButtonContinue.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, 
                                                      Defines.guiClickColor, 
                                                      Defines.guiClickDuration );
        mGUIButtonContinue.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, 
                                                      Defines.guiClickScaleFactor,
                                                      Defines.guiClickScaleDuration );
                                                      
        // With a controller connected the button starts selected and shows the cursor texture, so
        // the A button can confirm it without pointing.
        if( LController.mControllerConnected )
        {
            mGUIButtonContinue.SetSelectTex( aTexCursor );
            mGUIButtonContinue.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
            mGUIButtonContinue.Select( true );
        }
                                                      
        LController.SetReleaseLock();
    }
    
    /// <summary>
    /// Runs on the fixed step, so fades, counts and timers advance by Time.fixedDeltaTime
    /// independent of the draw rate.
    /// </summary>
    public void FixedUpdate()
    {
        // update fading
        if( mFadeMode == eFadeMode.kFadeIn ) { 
            // The fade-in lasts half a second; once it is at 1 the mode returns to kNone, which
            // lets the rows below start updating.
            mScreenFade = Mathf.Min( mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f ); 
            if( mScreenFade == 1.0f ) { mFadeMode = eFadeMode.kNone; }
        } else if( mFadeMode == eFadeMode.kFadeOut ) { 
            // The load check runs before this step's decrement, so the scene loads on the step
            // after the fade reaches zero; mLoadTriggered stops a second load while FixedUpdate
            // keeps running until the switch.
            if( mScreenFade == 0.0f && !mLoadTriggered ) { 
                // load next scene
                mLoadTriggered = true;                
                // save information in global data
                mGlobalDataScript.aPreviousScene = Defines.eScenes.kScore;
                // Any highscore raised in OnGUI is already in the global data when SaveData is
                // called here.
                mGlobalDataScript.SaveData();
                // stop ambient
                mMusicControlScript.StopCreditsTune();
                // goto target scene
                switch( mTargetScene )
                {
                    case eTargetScene.kDebriefing :
                        // Levels with an index below Defines.numTrainingLevel return to the
                        // Missions scene; later levels go to the Debriefing scene.
                        if( mGlobalDataScript.aLevelID < Defines.numTrainingLevel ) {
                            Application.LoadLevel( "Missions" );
                        } else {
                            Application.LoadLevel( "Debriefing" );
                        }
                    break;
                }
            }
            
            // The fade-out also lasts half a second and takes the listener volume with it, e.g.
            // master volume 0.8 at fade 0.5 gives 0.4.
            mScreenFade = Mathf.Max( mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f );
            // fade audio volume
			AudioListener.volume = mGlobalDataScript.aMasterVolume * mScreenFade;
        }
        
        // case : all states available
        if( mFadeMode != eFadeMode.kFadeIn ) {
        
            bool speedupCount = false;
            // Any touch or controller button held during this step fast-forwards all rows
            // together.
            if( Input.touches.Length > 0 || LController.AnyButtonDown() ) { speedupCount = true; }
        
            // update state machine
            for( int i = 0; i < mScoreEntries.Count; i++ )
            {
                // The first row starts as soon as rows are allowed to update.
                if( i == 0 && mScoreEntries[ i ].GetState() == cScoreEntry.eState.kInactive ) 
                {
                    mScoreEntries[ i ].SetState( cScoreEntry.eState.kFadeIn );
                }
                
                // Each later row starts once the row above has begun dropping, so consecutive rows
                // overlap slightly instead of waiting for the previous one to finish.
                if( i > 0 && mScoreEntries[ i ].GetState() == cScoreEntry.eState.kInactive ) 
                {
                    if( mScoreEntries[ i - 1 ].GetState() == cScoreEntry.eState.kDropDown ||
                        mScoreEntries[ i - 1 ].GetState() == cScoreEntry.eState.kFinished ) {
                            mScoreEntries[ i ].SetState( cScoreEntry.eState.kFadeIn );
                    }
                }
                
                
                // A row switched to kFadeIn above is computed in the same step, so its fade starts
                // without a one-step gap.
                mScoreEntries[ i ].Compute( speedupCount );
                // Each landing row restarts a quarter-second shake.
                if( mScoreEntries[ i ].Dropped() ) { mRumble = 0.25f; }
            }
        }
        
        // manage trophy scores
        mBronzeTrophyFade = Mathf.Max( mBronzeTrophyFade - Time.fixedDeltaTime, 0.0f );
        // Trophy flashes last one second.
        mSilverTrophyFade = Mathf.Max( mSilverTrophyFade - Time.fixedDeltaTime, 0.0f );
        mGoldTrophyFade = Mathf.Max( mGoldTrophyFade - Time.fixedDeltaTime, 0.0f );
        mPlatinTrophyFade = Mathf.Max( mPlatinTrophyFade - Time.fixedDeltaTime, 0.0f );
        
        // The shake decays at one second per second, so 0.25 lasts a quarter second, and its
        // amplitude shrinks with it.
        mRumble = Mathf.Max( mRumble - Time.fixedDeltaTime, 0.0f );
    }
    
    // draw user interface
    public void OnGUI()
    {
        // set skin        
        GUI.skin = aMenuSkin;   
        
        // texture-layers		
		// combine fade with noise alpha and animated appearing
        Color noiseColor = Color.white;
        // Background brightness flickers by a small noise-driven factor near 1, and its alpha
        // follows the screen fade.
        float colorMod = mNoise.Interpolation( Time.time * 54.3f, LNoise.eInterpolation.kSmooth ) * 0.05f + 1.0f;        
        noiseColor.r *= colorMod;
        noiseColor.g *= colorMod;
        noiseColor.b *= colorMod;
		noiseColor.a = mScreenFade;
        GUI.color = noiseColor;	
        
        // The background zoom swings between 1.3 and 1.4 along a sine with a period of about 63
        // seconds (2π / 0.1).
        float myBGZoom = LAUX.Remap( Mathf.Sin( Time.time * 0.1f ), -1.0f, 1.0f, 1.3f, 1.4f );
        GUIUtility.ScaleAroundPivot( new Vector2( myBGZoom, myBGZoom ), new Vector2( Screen.width * 0.5f, Screen.height * 0.5f ));
        // The background also turns one degree per second around the screen centre.
        GUIUtility.RotateAroundPivot( Time.time , new Vector2( Screen.width * 0.5f, Screen.height * 0.5f ));
        // The texture is drawn as a square the width of the screen, shifted up so it is centred
        // vertically, e.g. on 1280 x 720 it spans y from -280 to 1000.
        GUI.DrawTexture( new Rect( 0, -( Screen.width - Screen.height ) * 0.5f, Screen.width, Screen.width ), aTexBackground ); 
        // Resetting the matrix removes the background zoom and rotation before the HUD is laid
        // out.
        GUI.matrix = Matrix4x4.identity;
		
		// vertical manual resolution
		float scale = LAUX.GetHUDScale( 480 );
		// Everything drawn after this uses the unscaled layout from Start, scaled around the
		// screen centre.
		GUIUtility.ScaleAroundPivot( new Vector2( scale, scale ), new Vector2( Screen.width * 0.5f, Screen.height * 0.5f ));
		
		// compute noise based rumble
        int rumbleX = (int)( mNoise.Interpolation( Time.time * 99.1f, LNoise.eInterpolation.kLinear ) * mRumble * 50.0f );
        int rumbleY = (int)( mNoise.Interpolation( Time.time * 97.3f + 1234.3f, LNoise.eInterpolation.kLinear ) * mRumble * 50.0f );
        
        GUI.color = new Color( 1.0f, 1.0f, 1.0f, mScreenFade );
        mGUITitle.SetGlobalFade( mScreenFade );
        mGUITitle.Draw();
        
        // dummy
        GUI.Label( new Rect( Screen.width / 2 - 280 + rumbleX, Screen.height / 2 - 170 + rumbleY, 560, 340 ), System.String.Empty );
        
        // xPos places the row separators; yPos anchors the score and highscore lines below the
        // rows.
        int xPos = Screen.width / 2 - 200;
        int yPos = Screen.height / 2 - 130;
        // The total is rebuilt from the rows every frame, so it counts up along with them.
        int score = 0;        
        
        for( int i = 0; i < mScoreEntries.Count; i++ )
        {
            // Only finished rows shake; rows still animating are drawn at their rest position.
            if( mScoreEntries[ i ].GetState() == cScoreEntry.eState.kFinished ) {
                mScoreEntries[ i ].Draw( rumbleX, rumbleY, mScreenFade );
            } else {       
                mScoreEntries[ i ].Draw( 0, 0, mScreenFade );
            }
            
            // collect score
            score += mScoreEntries[ i ].GetScore();       
            
            // Checked inside the draw loop, so the continue button appears in the first frame
            // after the last row finishes.
            if( i == mScoreEntries.Count - 1 && 
                mScoreEntries[ i ].GetState() == cScoreEntry.eState.kFinished &&
                !mFinishedScoreCount )
            {
                mFinishedScoreCount = true;
                LController.SetReleaseLock();
            }      
            
            // draw bottom seperator if needed
            if( mScoreEntries[ i ].GetState() != cScoreEntry.eState.kInactive ) {
                // The separator under each started row uses whatever GUI.color that row's Draw
                // left set, so it follows the row's text colour and alpha.
                GUI.DrawTexture( new Rect( xPos - 30 + rumbleX, mScoreEntries[ i ].GetPosY() + 23 + rumbleY, 460, 2 ), aTexSeparator );
            }
        }
        
        // draw achieved score
        GUI.color = new Color( 1.0f, 1.0f, 1.0f, mScreenFade ); 
        // The SCORE line plays the trophy sounds and flashes; the HIGHSCORE line below only shows
        // the icons.
        ScoreLine( Screen.width / 2 - 210 + rumbleX, yPos + 220, "SCORE", score, false );
        GUI.DrawTexture( new Rect( Screen.width / 2 - 230 + rumbleX, yPos + 250 + rumbleY, 460, 2 ), aTexSeparator );
        
        // Stored highscore for this level at the current difficulty.
        int highscore = mGlobalDataScript.aDifficultyData[ (int)mGlobalDataScript.aDifficultyLevel ].levelData[ mLevelID ].oldHighscore;
        // When the running total passes the stored value it is written back at once, so from then
        // on the shown highscore climbs along with the score.
        if( score > highscore ) { 
            // highscore updated in scene
            highscore = mGlobalDataScript.aDifficultyData[ (int)mGlobalDataScript.aDifficultyLevel ].levelData[ mLevelID ].oldHighscore = score;
        }
        
        ScoreLine( Screen.width / 2 - 210 + rumbleX, yPos + 260 + rumbleY, "HIGHSCORE", highscore, true );
        
        if( mFinishedScoreCount ) {
            
            // The A button is read every frame here, but it only counts while the continue button
            // is selected.
            bool aButtonPressed = LController.mButtonA.KeyTriggered();

            // we have a continue button :)
            mGUIButtonContinue.SetGlobalFade( mScreenFade );
            mGUIButtonContinue.Draw();
            	
            // && binds tighter than ||, so this is either a click, or A pressed while the button
            // is selected.
            if( mGUIButtonContinue.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
                aButtonPressed && mGUIButtonContinue.IsSelected() )
            {
                // The clickable state stops a second press from restarting the fade-out, because
                // the button is made unclickable right after it is used.
                if( mGUIButtonContinue.GetClickableState() )
                {
                    mTargetScene = eTargetScene.kDebriefing;
                    mFadeMode = eFadeMode.kFadeOut;
                    mGUIButtonContinue.SetClickable( false );
                    mSFXControlScript.PlayClickButton();
                }
            }        
        }
        
    }
    
    /// <summary>
    /// Draws one total line: label, four trophy icons that light up when the score reaches each
    /// threshold, and the number. On the SCORE line a newly reached tier plays its sound once and
    /// starts a flash that grows and fades out.
    /// </summary>
    private void ScoreLine( int xPos, int yPos, string label, int score, bool isHighscoreLine  )
    {
        GUI.Box( new Rect( xPos, yPos, 178.0f, 23.0f ), label, mGUIStyleTextRightCenter );
        
        // Each threshold is the level's value times the difficulty factor; reaching it exactly
        // counts, since only a smaller score shows the empty icon.
        if( score < mLevelData.mLevelArray[ mLevelID ].scorePlatin * mScoreFactor ) {
            GUI.DrawTexture( new Rect( xPos + 280.0f, yPos + 1.0f, 20.0f, 22.0f ), aTexTrophyPlatinNone, ScaleMode.StretchToFill, true );
        } else {           
            GUI.DrawTexture( new Rect( xPos + 280.0f, yPos + 1.0f, 20.0f, 22.0f ), aTexTrophyPlatin, ScaleMode.StretchToFill, true );   
            // Tiers are checked from platinum down, so a score passing several thresholds in one
            // frame plays only the highest tier's sound, e.g. jumping past silver and gold sets
            // the count to 3 and silver is skipped.
            if( !isHighscoreLine && mTrophyCount < 4 ) { 
                // sfx
                mSFXControlScript.PlayScoreTrophy( 1.2f );
                mPlatinTrophyFade = 1.0f;
                mTrophyCount = 4;
            }
        }
        if( mPlatinTrophyFade > 0.0f && !isHighscoreLine ) {
        // fading trophies
            Color oldColor = GUI.color;
            GUI.color = new Color( oldColor.r, oldColor.g, oldColor.b, mPlatinTrophyFade );
            // The flash grows by up to 30 pixels on each side while it fades, e.g. at fade 0.5 it
            // is 15 pixels larger on each side with half alpha.
            float myScale = ( 1.0f - mPlatinTrophyFade ) * 30.0f;
            GUI.DrawTexture( new Rect( xPos + 280.0f - myScale, yPos + 1.0f - myScale, 20.0f + myScale * 2.0f, 22.0f + myScale * 2.0f ), aTexTrophyPlatin, ScaleMode.StretchToFill, true );    
            // Restoring the colour keeps the next icons at the line's normal alpha.
            GUI.color = oldColor;
        }

        // Gold, silver and bronze use the shared empty icon when not reached, while platinum has
        // its own empty icon.
        if( score < mLevelData.mLevelArray[ mLevelID ].scoreGold * mScoreFactor ) {
            GUI.DrawTexture( new Rect( xPos + 250.0f, yPos + 3.0f, 20.0f, 20.0f ), aTexTrophyNone, ScaleMode.ScaleToFit, true );
        } else {   
            GUI.DrawTexture( new Rect( xPos + 250.0f, yPos + 3.0f, 20.0f, 20.0f ), aTexTrophyGold, ScaleMode.ScaleToFit, true );       
            if( !isHighscoreLine && mTrophyCount < 3 ) { 
                mSFXControlScript.PlayScoreTrophy( 1.2f );
                mGoldTrophyFade = 1.0f;
                mTrophyCount = 3;
            }
        }
        if( mGoldTrophyFade > 0.0f && !isHighscoreLine ) {
        // fading trophies
            Color oldColor = GUI.color;
            GUI.color = new Color( oldColor.r, oldColor.g, oldColor.b, mGoldTrophyFade );
            float myScale = ( 1.0f - mGoldTrophyFade ) * 30.0f;
            GUI.DrawTexture( new Rect( xPos + 250.0f - myScale, yPos + 3.0f - myScale, 20.0f + myScale * 2.0f, 20.0f + myScale * 2.0f ), aTexTrophyGold, ScaleMode.ScaleToFit, true );    
            GUI.color = oldColor;
        }

        
        if( score < mLevelData.mLevelArray[ mLevelID ].scoreSilver * mScoreFactor ) {
            GUI.DrawTexture( new Rect( xPos + 220.0f, yPos + 3.0f, 20.0f, 20.0f ), aTexTrophyNone, ScaleMode.ScaleToFit, true );
        } else {  
            GUI.DrawTexture( new Rect( xPos + 220.0f, yPos + 3.0f, 20.0f, 20.0f ), aTexTrophySilver, ScaleMode.ScaleToFit, true );   
            if( !isHighscoreLine && mTrophyCount < 2 ) { 
                mSFXControlScript.PlayScoreTrophy( 1.1f );
                mSilverTrophyFade = 1.0f;
                mTrophyCount = 2;
            }   
        }
        if( mSilverTrophyFade > 0.0f && !isHighscoreLine ) {
        // fading trophies
            Color oldColor = GUI.color;
            GUI.color = new Color( oldColor.r, oldColor.g, oldColor.b, mSilverTrophyFade );
            float myScale = ( 1.0f - mSilverTrophyFade ) * 30.0f;
            GUI.DrawTexture( new Rect( xPos + 220.0f - myScale, yPos + 3.0f - myScale, 20.0f + myScale * 2.0f, 20.0f + myScale * 2.0f ), aTexTrophySilver, ScaleMode.ScaleToFit, true );    
            GUI.color = oldColor;
        }
        
        GUI.Box( new Rect( xPos + 180.0f, yPos, 118.0f, 23.0f ), System.String.Empty );
        if( score < mLevelData.mLevelArray[ mLevelID ].scoreBronze * mScoreFactor ) {
            GUI.DrawTexture( new Rect( xPos + 190.0f, yPos + 3.0f, 20.0f, 20.0f ), aTexTrophyNone, ScaleMode.ScaleToFit, true );
        } else {   
            GUI.DrawTexture( new Rect( xPos + 190.0f, yPos + 3.0f, 20.0f, 20.0f ), aTexTrophyBronze, ScaleMode.ScaleToFit, true );  
            if( !isHighscoreLine && mTrophyCount < 1 ) { 
                mSFXControlScript.PlayScoreTrophy( 1.0f );
                mBronzeTrophyFade = 1.0f;
                mTrophyCount = 1;
            }  
        }
        if( mBronzeTrophyFade > 0.0f && !isHighscoreLine ) {
        // fading trophies
            Color oldColor = GUI.color;
            GUI.color = new Color( oldColor.r, oldColor.g, oldColor.b, mBronzeTrophyFade );
            float myScale = ( 1.0f - mBronzeTrophyFade ) * 30.0f;
            GUI.DrawTexture( new Rect( xPos + 190.0f - myScale, yPos + 3.0f - myScale, 20.0f + myScale * 2.0f, 20.0f + myScale * 2.0f ), aTexTrophyBronze, ScaleMode.ScaleToFit, true );    
            GUI.color = oldColor;
        }
        
        // The number sits in the same right-hand column as each row's total, so the sum lines up
        // under the rows.
        GUI.Box( new Rect( xPos + 330.0f, yPos, 90.0f, 23.0f ), score.ToString( "###,###,##0" ), mGUIStyleTextRightCenter );
    }  
}
