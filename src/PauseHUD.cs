/*
 * Implements a pause screen with Unity's immediate-mode GUI. Start loads the level briefing and
 * objective icons, then builds three buttons linked in a row for controller navigation. While
 * mScreenFade is below 1, OnGUI either draws a black overlay or the pause menu. The pause menu has
 * an animated background, a scrollable briefing, up to four objectives, and the buttons. Restart
 * and Quit switch to the black overlay, show "Loading..." and load a scene once. An external
 * caller drives the fade through SetPauseFade, which is ignored once a scene change is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseHUD : MonoBehaviour
{
	/// <summary>
	/// Selects what OnGUI draws while mScreenFade is below 1: a plain black overlay, or the pause
	/// menu.
	/// </summary>
	public enum eFadeMode
	{
		kBlack,
		kPause,
	}
	
	public GUISkin aMenuSkin;
	public Texture aTexBlack;
	public Texture aTexBackground;
	public Texture aTexButtonSheetA;
	public Texture aTexButtonSheetB;
	public Texture aTexCursor;
	
	/// <summary>
	/// A value of 1 or more hides everything; below 1, content is drawn with opacity 1 -
	/// mScreenFade, so 0.25 gives alpha 0.75.
	/// </summary>
	private float mScreenFade;
	private eFadeMode mScreenFadeMode;
	private enum eTargetScene
	{
		kNone,
		kMainMenu,
		kRestart,
	}
	/// <summary>
	/// Once this is not kNone, SetPauseFade stops changing the fade, and the black branch shows the
	/// loading box and loads the chosen scene.
	/// </summary>
	private eTargetScene mTargetScene;
	
	private Vector2 mDescriptionScrollPos;
	
	private float mHUDScale;
	
	private List<LevelData.cObjective> mObjectives;
	
	/// <summary>
	/// OnGUI repaints many times before the scene switch happens, so this flag limits
	/// Application.LoadLevel to a single call.
	/// </summary>
	private bool mLoadLevelTriggered;
	/// <summary>
	/// Holds the DateTime ticks of the previous pause-mode OnGUI pass; the briefing scroll speed is
	/// measured in wall-clock time from it.
	/// </summary>
	private long mLastUpdateTicks;
	private LNoise mNoise = new LNoise();
	
	private GlobalData mGlobalDataScript;
	private GameControl mGameControlScript;
	private LevelData mLevelData;
	private GUIStyle mTextSmallerLeftCenter;
	private GUIStyle mGUIStyleTextBigCenter;
	private LGUITexture mGUITitle;
	private LGUIButton mGUIButtonResume;
	private LGUIButton mGUIButtonRestart;
	private LGUIButton mGUIButtonQuit;
	private TextParser mTextParser;
	private string mBriefing;
	private List<Texture2D> mTexIcons = new List<Texture2D>();
	
	// Use this for initialization
	public void Start ()
	{
		// Starts fully hidden in black mode, so nothing is drawn until SetPauseFade lowers the
		// value.
		mScreenFade = 1.0f;
		mScreenFadeMode = eFadeMode.kBlack;
		mTargetScene = eTargetScene.kNone;
		
		mDescriptionScrollPos = new Vector2(0, 0);
		
		mHUDScale = LAUX.GetHUDScale(480);
		
		mLoadLevelTriggered = false;
		mLastUpdateTicks = 0;
		
		mTextSmallerLeftCenter = aMenuSkin.FindStyle("textSmallerLeftCenter");
		mGUIStyleTextBigCenter = aMenuSkin.FindStyle("textBigCenter");
		
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mLevelData = mGameControlScript.GetLevelDataObj();
		
		mTextParser = new TextParser("Text/Missions");
		
		// The key uses the one-based level number, so aLevelID 0 looks up "L1.BRIEF.EN".
		mBriefing = mTextParser.FindText("L"+(mGlobalDataScript.aLevelID+1)+".BRIEF.EN");
		
		string iconsPath = "Icons/";
		// DrawObjective indexes this list by an objective's goal value, so iconList order must
		// follow the eGoal values. A missing resource adds null, and null is skipped when drawing.
		foreach (string path in mLevelData.iconList)
		{
			Texture2D texIcon = Resources.Load(iconsPath+path) as Texture2D;
			mTexIcons.Add(texIcon);
		}
		
		mGUITitle = new LGUITexture(new Vector2(0.0f, -200.0f), new Vector2(256, 50), aTexButtonSheetB, Defines.guiTitlePauseCrd);
		
		mGUIButtonResume = new LGUIButton(new Vector2(-190.0f, 200.0f), new Vector2(185.0f, 50.0f), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonResumeCrd);
		mGUIButtonResume.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f); // tex holds round shapes
		mGUIButtonResume.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		// Cursor textures are set only when a controller is connected. Resume starts selected so
		// the A button and left/right navigation have a starting point.
		if (LController.mControllerConnected)
		{
			mGUIButtonResume.SetSelectTex(aTexCursor);
			mGUIButtonResume.SetSelectTexCoord(new Vector4(0.020f, 0.535f, 0.725f, 0.715f));
			mGUIButtonResume.Select(true);
		}
		
		mGUIButtonRestart = new LGUIButton(new Vector2(-0.0f, 200.0f), new Vector2(185.0f, 50.0f), aTexButtonSheetB, aTexButtonSheetB, aTexButtonSheetB, Defines.guiButtonRestartCrd);
		mGUIButtonRestart.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f); // tex holds round shapes
		mGUIButtonRestart.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		if (LController.mControllerConnected)
		{
			mGUIButtonRestart.SetSelectTex(aTexCursor);
			mGUIButtonRestart.SetSelectTexCoord(new Vector4(0.020f, 0.535f, 0.725f, 0.715f));
		}
		
		mGUIButtonQuit = new LGUIButton(new Vector2(190.0f, 200.0f), new Vector2(185.0f, 50.0f), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonQuitGameCrd);
		mGUIButtonQuit.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f); // tex holds round shapes
		mGUIButtonQuit.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		if (LController.mControllerConnected)
		{
			mGUIButtonQuit.SetSelectTex(aTexCursor);
			mGUIButtonQuit.SetSelectTexCoord(new Vector4(0.020f, 0.535f, 0.725f, 0.715f));
		}
		
		// Chains the buttons in screen order Resume, Restart, Quit. Each button links only to its
		// horizontal neighbours, so the end buttons have one link each.
		mGUIButtonResume.SetLinkage(null, null, null, mGUIButtonRestart, null, null, null, null);
		mGUIButtonRestart.SetLinkage(null, null, mGUIButtonResume, mGUIButtonQuit, null, null, null, null);
		mGUIButtonQuit.SetLinkage(null, null, mGUIButtonRestart, null, null, null, null, null);
		LController.SetReleaseLock();
	}
	
	public void OnGUI ()
	{
		// The whole overlay is skipped while mScreenFade is 1 or more.
		if (mScreenFade<1.0f)
		{
			if (mScreenFadeMode==eFadeMode.kBlack)
			{
				// OnGUI also runs for layout and input events, so drawing happens only on Repaint.
				// The scene load is issued in the same repaint that first draws the loading box.
				if (Event.current.type == EventType.Repaint)
				{
					if (mTargetScene==eTargetScene.kNone)
					{
						// Alpha rises as the fade value falls; for example, mScreenFade 0.8 gives
						// alpha 0.2.
						GUI.color = new Color(0.0f, 0.0f, 0.0f, 1.0f-mScreenFade);
						GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.width), aTexBlack);
					}
					else
					{
						// When a target scene is set, the screen is fully black whatever the fade
						// value is; the buttons set that value to 0.99.
						GUI.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
						GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.width), aTexBlack);
						GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						GUI.Box(new Rect(Screen.width/2-100, Screen.height/2-25, 200, 50), "Loading...", mGUIStyleTextBigCenter);
						
						if (!mLoadLevelTriggered)
						{
							if (mTargetScene==eTargetScene.kMainMenu)
							{
								Application.LoadLevel("MainMenu");
								mLoadLevelTriggered = true;
							}
							else
							if (mTargetScene==eTargetScene.kRestart)
							{
								Application.LoadLevel("LoadLevel");
								mLoadLevelTriggered = true;
							}
						}
					}
				}
			}
			else
			if (mScreenFadeMode==eFadeMode.kPause)
			{
				// Objectives are fetched again on every pass from the current goal state, so
				// progress shows while the menu is open.
				mObjectives = mLevelData.GetObjectives(mGlobalDataScript.aLevelID, mGameControlScript.GetGoalState());
				
				GUI.skin = aMenuSkin;
				// These lines change the shared skin's box style, which also shapes the briefing
				// box drawn below.
				GUI.skin.box.wordWrap = true;
				GUI.skin.box.alignment = TextAnchor.UpperLeft;
				GUI.skin.box.padding = new RectOffset(8, 8, 2, 2);
				
				Color finalGUIColor = Color.white;
				float globalFade = 1.0f-mScreenFade;
				
				if (Event.current.type == EventType.Repaint)
				{
					// Brightness sits near 0.5, with a small noise flicker scaled by 0.03; alpha
					// follows the fade.
					float noise = mNoise.Interpolation(Time.realtimeSinceStartup*54.3f, LNoise.eInterpolation.kSmooth)*0.03f+0.5f;
					finalGUIColor.r *= noise;
					finalGUIColor.g *= noise;
					finalGUIColor.b *= noise;
					finalGUIColor.a = 1.0f-mScreenFade;
					GUI.color = finalGUIColor;
					
					// The scale swings between 1.2 and 1.3 along a slow sine. The rotation
					// advances one degree per second of real time, independent of Time.timeScale.
					float scale = LAUX.Remap(Mathf.Sin(Time.realtimeSinceStartup*0.1f), -1.0f, 1.0f, 1.2f, 1.3f);
					GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width*0.5f, Screen.height*0.5f));
					GUIUtility.RotateAroundPivot(Time.realtimeSinceStartup, new Vector2(Screen.width*0.5f, Screen.height*0.5f));
					// Draws a square with side Screen.width, shifted up by half the width-height
					// difference so it is centred vertically; at 1920x1080, y is -420.
					GUI.DrawTexture(new Rect(0, -(Screen.width-Screen.height)*0.5f, Screen.width, Screen.width), aTexBackground);
				}
				
				// Resets the matrix so the background's rotation and scale do not carry over to
				// the menu, then applies the HUD scale around the screen centre.
				GUI.matrix = Matrix4x4.identity;
				GUIUtility.ScaleAroundPivot(new Vector2(mHUDScale, mHUDScale), new Vector2(Screen.width*0.5f, Screen.height*0.5f));
				
				GUI.color = new Color(1.0f, 1.0f, 1.0f, globalFade);
				
				// Fewer objectives give the briefing more height and push the objective rows
				// lower: 0 objectives gives 92, 1 to 2 gives 48, and 3 or more gives 4.
				int extraHeight = 4;
				if (mObjectives.Count==0)
				{
					extraHeight = 92;
				}
				else
				if (mObjectives.Count<=2)
				{
					extraHeight = 48;
				}

				if (Event.current.type == EventType.Repaint)
				{
					mGUITitle.SetGlobalFade(globalFade);
					mGUITitle.Draw();
					
					// The empty label draws the skin's label background as a panel behind the
					// briefing.
					GUI.Label(new Rect(Screen.width/2-300, Screen.height/2-170, 600, 250+extraHeight), string.Empty);
					
					// two columns
					if (mObjectives.Count>0)
						DrawObjective(Screen.width/2-300, Screen.height/2+82+extraHeight, 299, mObjectives[0]);
					
					// The grid has two columns, each 299 wide: the left starts at centre-300 and
					// the right at centre+1. Objectives 2 and 3 form a second row 44 below the
					// first, and objectives past four are not drawn.
					if (mObjectives.Count>1)
						DrawObjective(Screen.width/2+1, Screen.height/2+82+extraHeight, 299, mObjectives[1]);
				
					if (mObjectives.Count>2)
						DrawObjective(Screen.width/2-300, Screen.height/2+126+extraHeight, 299, mObjectives[2]);
				
					if (mObjectives.Count>3)
						DrawObjective(Screen.width/2+1, Screen.height/2+126+extraHeight, 299, mObjectives[3]);
				}
				
				// The wrapped height of the briefing at width 540 sets the scrolled content size
				// inside the 600-wide view.
				int newHeight = (int)GUI.skin.box.CalcHeight(new GUIContent(mBriefing), 540);
				mDescriptionScrollPos = GUI.BeginScrollView(new Rect(Screen.width/2-300, Screen.height/2-(165), 600, 240+extraHeight), mDescriptionScrollPos, new Rect(0, 0, 540, newHeight));
				GUI.Box(new Rect(0, 0, 540, newHeight+extraHeight), mBriefing);
				GUI.EndScrollView();
				
				long ticks = System.DateTime.Now.Ticks;
				// Ticks are 100 ns units, so dividing by 1e7 gives seconds. Gaps over one second
				// count as zero, which includes the first pass when mLastUpdateTicks is 0, so the
				// scroll never jumps.
				float deltaTime = (float)((ticks-mLastUpdateTicks)/10000000.0);
				if (deltaTime>1.0f)
				{
					deltaTime = 0.0f;
				}
				
				// keyboard input
				if (LController.mButtonPadUp.KeyDown())
				{
					// The D-pad scrolls at 400 units per second. The left stick adds its y times
					// the same rate, and pushing up scrolls toward the top.
					mDescriptionScrollPos.y -= deltaTime*400.0f;
				}
				if (LController.mButtonPadDown.KeyDown())
				{
					mDescriptionScrollPos.y += deltaTime*400.0f;
				}
				// controller left stick input
				mDescriptionScrollPos.y -= LController.GetStickLeft().y*deltaTime*400.0f;
				
				mLastUpdateTicks = ticks;
				
				// Buttons accept clicks only when fully faded in, with mScreenFade exactly 0, so
				// nothing triggers mid-fade.
				if (globalFade==1.0f)
				{
					mGUIButtonResume.SetClickable(true);
					mGUIButtonRestart.SetClickable(true);
					mGUIButtonQuit.SetClickable(true);
				}
				else
				{
					mGUIButtonResume.SetClickable(false);
					mGUIButtonRestart.SetClickable(false);
					mGUIButtonQuit.SetClickable(false);
				}
				
				bool buttonA = LController.mButtonA.KeyTriggered();
				bool buttonB = LController.mButtonB.KeyTriggered();
				bool esc = Input.GetKeyDown(KeyCode.Escape);
				
				mGUIButtonResume.SetGlobalFade(globalFade);
				mGUIButtonResume.Draw();
				// Resume reacts to a click, A on the selected button, Start, Select, B or Escape.
				// All of these are gated on the button being clickable.
				if (mGUIButtonResume.GetClickState()==LGUIButton.eClickState.kClickTriggered ||
					(buttonA && mGUIButtonResume.IsSelected()) ||
					LController.mButtonStart.KeyTriggered() ||
					LController.mButtonSelect.KeyTriggered() ||
					buttonB || esc)
				{
					if (mGUIButtonResume.GetClickableState())
					{
						mGameControlScript.ResumeGame();
						LController.SetReleaseLock();
					}
				}
				
				mGUIButtonRestart.SetGlobalFade(globalFade);
				mGUIButtonRestart.Draw();
				if (mGUIButtonRestart.GetClickState()==LGUIButton.eClickState.kClickTriggered ||
					(buttonA && mGUIButtonRestart.IsSelected()))
				{
					if (mGUIButtonRestart.GetClickableState())
					{
						// A value of 0.99 with black mode makes the black branch run. With a
						// target set, that branch draws full black, and the next repaint loads the
						// "LoadLevel" scene.
						mScreenFade = 0.99f;
						mScreenFadeMode = eFadeMode.kBlack;
						mTargetScene = eTargetScene.kRestart;
					}
				}
				
				mGUIButtonQuit.SetGlobalFade(globalFade);
				mGUIButtonQuit.Draw();
				if (mGUIButtonQuit.GetClickState()==LGUIButton.eClickState.kClickTriggered ||
					(buttonA && mGUIButtonQuit.IsSelected()))
				{
					if (mGUIButtonQuit.GetClickableState())
					{
						// Same switch as Restart, but the load targets the "MainMenu" scene.
						mScreenFade = 0.99f;
						mScreenFadeMode = eFadeMode.kBlack;
						mTargetScene = eTargetScene.kMainMenu;
					}
				}
				
				// controller navigation buttons
				if (LController.mControllerConnected)
				{
					// If left and right input arrive in the same pass, left wins.
					LGUILinker.eSelectionDirection buttonPadDir = LGUILinker.eSelectionDirection.None;
					if (LController.mButtonPadLeft.KeyTriggered() ||
						LController.mStickL270.MaxTriggered())
					{
						buttonPadDir = LGUILinker.eSelectionDirection.Left;
					}
					else
					if (LController.mButtonPadRight.KeyTriggered() ||
						LController.mStickL90.MaxTriggered())
					{
						buttonPadDir = LGUILinker.eSelectionDirection.Right;
					}
					
					// The else chain moves the selection at most once per pass, so a button that
					// just received the selection does not traverse again.
					if (mGUIButtonResume.IsSelected())
					{
						mGUIButtonResume.Traverse(buttonPadDir);
					}
					else
					if (mGUIButtonRestart.IsSelected())
					{
						mGUIButtonRestart.Traverse(buttonPadDir);
					}
					else
					if (mGUIButtonQuit.IsSelected())
					{
						mGUIButtonQuit.Traverse(buttonPadDir);
					}
				}
			}
		}
	}
	
	public void SetPauseFade(float fadeValue, eFadeMode fadeMode)
	{
		// Ignored while a scene change is pending, so an external fade cannot hide or cancel the
		// loading screen.
		if (mTargetScene==eTargetScene.kNone)
		{
			mScreenFade = fadeValue;
			mScreenFadeMode = fadeMode;
		}
	}
	
	public void DrawObjective(float posX, float posY, float width, LevelData.cObjective objective)
	{
		// A kNone goal draws nothing and leaves its grid slot empty.
		if (objective.goal!=LevelData.eGoal.kNone)
		{
			GUI.Label(new Rect(posX, posY, width, 42.0f), string.Empty);
			
			// The goal's integer value picks the icon. The icon is 32x32 and inset 5, and the text
			// starts 42 from the left edge.
			Texture texIcon = mTexIcons[(int)objective.goal];
			if (texIcon!=null)
				GUI.DrawTexture(new Rect(posX+5, posY+5, 32, 32), texIcon);
			
			GUI.Box(new Rect(posX+42, posY+5, width-36, 30), objective.text, mTextSmallerLeftCenter);
		}
	}
}
