/*
 * Shows up to four objective rows on the HUD, each with an icon and a remaining-amount text, and
 * keeps them in step with the level's open goals. SetProgress asks the level data which objectives
 * are still open for the given goal state, flags entries whose goal is gone, adds entries for new
 * goals and updates remaining amounts. FixedUpdate advances each entry's fade, center-move and
 * flash values and drops finished entries, while Update maps the first four entries onto the four
 * display groups found in Start. Start must have run before SetProgress, which uses the level data
 * and scripts it looks up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Objective : MonoBehaviour {

	/// <summary>
	/// Animation state for one displayed objective: mFade runs 0..1 for visibility, mCenterMove is
	/// 1 when the row sits enlarged at screen center and 0 when it sits in its list slot, and
	/// mFlash decays from 1 after the amount changes.
	/// </summary>
	public class cObjectiveEntry {
		public LevelData.cObjective mObjective;
		public float mFade;
		public bool mDestroy;
		public float mFlash;
		public float mCenterMove;
		public cObjectiveEntry(LevelData.cObjective objective) {
			mObjective = objective;
			mFade = 0.0f;
			mDestroy = false;
			mFlash = 0.0f;
			// New entries start at the center, so they fade in there before sliding into their
			// slot.
			mCenterMove = 1.0f;
		}
	}
	
	/// <summary>
	/// Count of open objectives from the last SetProgress call; -1 until the first call, which
	/// suppresses completion messages that first time.
	/// </summary>
	private int mActiveObjectives;
	
	private List<cObjectiveEntry> mObjectives = new List<cObjectiveEntry>();
	/// <summary>
	/// Filled in the order of the level's icon list and indexed by the goal enum value in Update.
	/// </summary>
	private List<Texture2D> mTexIcons = new List<Texture2D>();
	
	/// <summary>
	/// These four-slot arrays cap the display at four rows; entries past the fourth keep animating
	/// but are not drawn.
	/// </summary>
	private GameObject[] mGrpObj = new GameObject[4];
	private Transform[] mGrpTrs = new Transform[4];
	private Material[] mTextMat = new Material[4];
	private Material[] mIconMat = new Material[4];
	private TextMesh[] mTextMesh = new TextMesh[4];

	// script obj
	private GlobalData mGlobalDataScript;
	private GameControl mGameControlScript;
	private GameHUD mGameHUDScript;
	private VoiceControl mVoiceControlScript;
	private LevelBuilder mLevelBuilderScript;
	private LevelData mLevelData;
	
	// Use this for initialization
	public void Start () {
		mActiveObjectives = -1;
		
		mGrpObj[0] = GameObject.Find("ObjectiveGrp1");
		mGrpObj[1] = GameObject.Find("ObjectiveGrp2");
		mGrpObj[2] = GameObject.Find("ObjectiveGrp3");
		mGrpObj[3] = GameObject.Find("ObjectiveGrp4");
		
		mGrpTrs[0] = mGrpObj[0].transform;
		mGrpTrs[1] = mGrpObj[1].transform;
		mGrpTrs[2] = mGrpObj[2].transform;
		mGrpTrs[3] = mGrpObj[3].transform;
		
		mTextMat[0] = GameObject.Find("ObjectiveText1").renderer.material;
		mTextMat[1] = GameObject.Find("ObjectiveText2").renderer.material;
		mTextMat[2] = GameObject.Find("ObjectiveText3").renderer.material;
		mTextMat[3] = GameObject.Find("ObjectiveText4").renderer.material;
		
		mIconMat[0] = GameObject.Find("ObjectiveIcon1").renderer.material;
		mIconMat[1] = GameObject.Find("ObjectiveIcon2").renderer.material;
		mIconMat[2] = GameObject.Find("ObjectiveIcon3").renderer.material;
		mIconMat[3] = GameObject.Find("ObjectiveIcon4").renderer.material;
		
		mTextMesh[0] = GameObject.Find("ObjectiveText1").GetComponent("TextMesh") as TextMesh;
		mTextMesh[1] = GameObject.Find("ObjectiveText2").GetComponent("TextMesh") as TextMesh;
		mTextMesh[2] = GameObject.Find("ObjectiveText3").GetComponent("TextMesh") as TextMesh;
		mTextMesh[3] = GameObject.Find("ObjectiveText4").GetComponent("TextMesh") as TextMesh;
		
		mGlobalDataScript = GameObject.Find ("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript = GameObject.Find ("GameControl").GetComponent("GameControl") as GameControl;
		mGameHUDScript = GameObject.Find ("GameControl").GetComponent("GameHUD") as GameHUD;
		mVoiceControlScript = GameObject.Find ("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mLevelBuilderScript = GameObject.Find ("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mLevelData = mGameControlScript.GetLevelDataObj();
		
		// Each icon tag is loaded from Resources/Icons; the list position must match the goal
		// value it is shown for.
		string path = "Icons/";
		foreach (string iconTag in mLevelData.iconList) {
			Texture2D tex = Resources.Load(path+iconTag) as Texture2D;
			mTexIcons.Add(tex);
		}
	}
	
	// Update at 50Hz
	void FixedUpdate() {
		// Lets only the first live entry still fading in or sliding per tick animate, so new rows
		// appear one after another in list order; entries being removed do not set it and animate
		// together.
		bool opposite = false;
		for (int i=0;i<mObjectives.Count;++i) {
			if (mObjectives[i].mDestroy) {
				// A removed entry first returns to the center at 0.5 per second (2 s from its
				// slot), then fades out at 0.5 per second.
				if (mObjectives[i].mCenterMove < 1.0F) {
					mObjectives[i].mCenterMove = Math.Min(mObjectives[i].mCenterMove + Time.fixedDeltaTime * 0.5F, 1.0F);
				} else {
					mObjectives[i].mFade = Math.Max(mObjectives[i].mFade - Time.fixedDeltaTime * 0.5F, 0.0F);
				}
			} else {
				if (!opposite && mObjectives[i].mFade < 1.0F) {
					// At 50 Hz a fade-in takes 50 ticks (1 s), after which the same entry slides
					// to its slot over 2 s.
					mObjectives[i].mFade = Math.Min(mObjectives[i].mFade + Time.fixedDeltaTime, 1.0F);
					opposite = true;
				} else {
					if (!opposite && mObjectives[i].mCenterMove > 0.0F) {
						mObjectives[i].mCenterMove = Math.Max(mObjectives[i].mCenterMove - Time.fixedDeltaTime * 0.5F, 0.0F);
						opposite = true;
					}
				}
			}
			mObjectives[i].mFlash = Math.Max(mObjectives[i].mFlash - Time.fixedDeltaTime * 2.0F, 0.0F);
		}
		
		// Walks backwards so RemoveAt does not shift entries not yet checked.
		for (int i=mObjectives.Count-1;i>=0;--i) {
			if (mObjectives[i].mDestroy && mObjectives[i].mFade <= 0.0F) {
				mObjectives.RemoveAt(i);
			}
		}
	}
	
	void Update() {
		float moveFix = 0.0F;
		// Left edge derived from the aspect ratio: at 16:9 this is 1.778 * 16 / 1000 - 0.001 ≈
		// 0.0274.
		float xPos = Screen.width / (float)Screen.height * 16.0F / 1000.0F - 0.001F;
		for (int i=0;i<4;++i) {
			if (i < mObjectives.Count) {
				if (!mGrpObj[i].active) {
					mGrpObj[i].SetActiveRecursively(true);
				}
				// move calc
				Vector3 pos = new Vector3(-xPos, 0.0148F - i * 0.002F + moveFix, 0.0F);
				Vector3 scl = Vector3.one;
				// central move
				float ease = Mathf.SmoothStep(0.0F, 1.0F, mObjectives[i].mCenterMove);
				if (mObjectives[i].mDestroy) {
					// zero obj
					mTextMesh[i].text = "0";
					// Up to 1/500 = 0.002, exactly one row spacing, once the removed row reaches
					// the center, so the rows below close the gap.
					moveFix += ease * 1.0F/500.0F;
				} else {
					mTextMesh[i].text = mObjectives[i].mObjective.text;
				}
				// Blends from the slot toward the center point and scales up to double size at
				// full ease.
				pos = Vector3.Lerp(pos, new Vector3(0.0F, 0.009F, 0.0F), ease);
				scl *= (ease+1.0F);
				// set pos/scl
				mGrpTrs[i].localPosition = pos;
				mGrpTrs[i].localScale = scl;
				// Text only shows once the row has left the center, while the icon uses mFade
				// alone.
				float fade = mObjectives[i].mFade * (1.0F-mObjectives[i].mCenterMove);
				// flash
				mTextMat[i].SetColor("_TintColor", Color.Lerp(  new Color(0.6F, 0.9F, 1.0F, fade), 
																new Color(1.0F, 1.0F, 1.0F, fade), 
																mObjectives[i].mFlash));
				// Sawtooth with a 0.2 s period; at mFlash 1 the icon brightness jumps to 1 + 20 *
				// 0.2 = 5 and ramps down, shrinking as mFlash decays at 2 per second.
				float flash = mObjectives[i].mFlash * 20.0F * (0.2F - (Time.time % 0.2F)) + 1.0F;
				
				mIconMat[i].SetColor("_Tint", new Color(flash, flash, flash, mObjectives[i].mFade));
				// set icon texture
				mIconMat[i].SetTexture("_EmitTex", mTexIcons[(int)mObjectives[i].mObjective.goal]);
			} else {
				if (mGrpObj[i].active) {
					mGrpObj[i].SetActiveRecursively(false);
				}
				// set transparent
				mTextMat[i].SetColor("_TintColor", new Color(0.0F, 0.0F, 0.0F, 0.0F));
				// Unused slots get transparent text and a neutral icon tint for the next time they
				// are shown.
				mIconMat[i].SetColor("_Tint", new Color(1.0F, 1.0F, 1.0F, 1.0F));
			}
		}	
	}
	
	public void SetProgress(int[] goalState) {
		int levelID = mGlobalDataScript.aLevelID;
		
		List<LevelData.cObjective> objectives = mLevelData.GetObjectives(levelID, goalState);
		
		if (mActiveObjectives != -1) {
			// Play sound if all objectives are completed
			if (mActiveObjectives > objectives.Count) {
				if (objectives.Count == 0) {
					if (!mLevelBuilderScript.aSuppressObjectiveMessage) {
						mVoiceControlScript.Play(VoiceControl.eAudioClips.kPrimaryObjectiveAchieved, 20, 0.0F, 3.0F, true); 
						mGameHUDScript.AddMessage("Primary objective achieved");
					}
				} else {
					if (!mLevelBuilderScript.aSuppressSubtaskMessage) {
						mGameHUDScript.AddMessage("Subtask completed");
					}
				}
			}
		}
		
		mActiveObjectives = objectives.Count;
		
		// Remove all completed objectives
		for (int i=0;i<mObjectives.Count;++i) {
			bool stillPresent = false;
			foreach (LevelData.cObjective objective in objectives) {
				if (mObjectives[i].mObjective.goal == objective.goal) {
					stillPresent = true;	
					break;
				}
			}
			if (!stillPresent) {
				mObjectives[i].mDestroy = true;
			}
		}
		
		foreach (LevelData.cObjective objective in objectives) {
			bool documented = false;
			int j;
			for (j=0;j<mObjectives.Count;++j) {
				if (mObjectives[j].mObjective.goal == objective.goal) {
					documented = true;
					break;
				}
			}
			// Remaining amount: a goal of 10 with 3 already done gives 7.
			int difference = objective.amount - goalState[(int)objective.goal];
			if (!documented) {
				// Add new objective
				mObjectives.Add(new cObjectiveEntry(new LevelData.cObjective(objective.goal, difference, difference.ToString("###,###").Replace(',','.'))));
			} else {
				// Flash only when the remaining amount actually changed since the last call.
				if (mObjectives[j].mObjective.amount != difference) {
					mObjectives[j].mFlash = 1.0F;
				}
				mObjectives[j].mObjective.amount = difference;
				mObjectives[j].mObjective.text = difference.ToString("###,###").Replace(',','.');
			}
		}
	}
	
	public bool AllObjectivesCompleted() {
		// Also true before the first SetProgress call, while the count is still -1.
		if (mActiveObjectives <= 0) {
			return true;
		}
		return false;
	}
	
	public void AddObjective(LevelData.eGoal objective, int amount) {
		// kNone and kLast are skipped; the amount is added to the current level's goal count
		// before the objective state is refreshed.
		if (objective != LevelData.eGoal.kNone && objective != LevelData.eGoal.kLast) {
			mLevelData.mLevelArray[mGlobalDataScript.aLevelID].goals[(int)objective] += amount;
			mGameControlScript.SetObjectiveState();
		}
	}
}
