/*
 * Draws the in-game HUD with Unity's immediate-mode GUI: an optional debug info box, a queue of
 * timed text messages, the action and drone buttons, a virtual joystick and a pause icon. Start
 * caches the scene scripts it reads from and scales the control sizes once. FixedUpdate advances
 * the message timer and a fade-in value that every drawn control uses as its alpha. Update tints
 * the background plane and estimates FPS. OnGUI draws only on repaint events and pulls button
 * state from ShipControl each time. Other scripts push text through AddMessage and the stick
 * position through SetJoystickPos, and can read the fade back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameHUD : MonoBehaviour {
  //Assigned via editor
  public GUISkin aGameHUDSkin;
  public Texture aTexActionButton;
  public Texture aTexTDroneButton0;
  public Texture aTexTDroneButton1;
  public Texture aTexTDroneButton2;
  public Texture aTexTDroneButton3;
  public Texture aTexTDroneButtonCD0;
  public Texture aTexTDroneButtonCD1;
  public Texture aTexTDroneButtonCD2;
  public Texture aTexTDroneButtonCD3;
  public Texture aTexStick;
  public Texture aTexStickSocket;
  public Texture aTexMarkerA;
  public Texture aTexMarkerB;
  public Texture aTexPause;

  /// <summary>
  /// Fade-in level for the HUD. It starts at 0 in Start, rises by one per second of fixed time and
  /// then holds at 1. It is the alpha of the buttons and joystick, and a fifth of it is the
  /// background tint alpha.
  /// </summary>
  private float mGlobalFade;

  //FPS calc
  private float mFPS;
  /// <summary>
  /// Frames counted since mFrameStartTime; Update turns them into mFPS every half second.
  /// </summary>
  private int mFrameCount;
  private float mFrameStartTime;

  //Messaging system
  private float mMessageDisplayTime;
  /// <summary>
  /// First-in, first-out list of pending messages. Only the head is shown, and mMessageDisplayTime
  /// holds the head's remaining seconds.
  /// </summary>
  private List<string> mMessageQueue = new List<string>();

  //stuff
  private float mSpeed;
  /// <summary>
  /// mSpeed and mPos are filled only while the cheat HUD is on, and mPos then feeds the voxel query
  /// in the same pass.
  /// </summary>
  private Vector3 mPos;
  /// <summary>
  /// Pixel offset of the stick knob from the socket centre, set by SetJoystickPos, with y growing
  /// downward as in GUI coordinates.
  /// </summary>
  private Vector2 mStickOffset;
  /// <summary>
  /// Control sizes in pixels, computed once in Start from Defines and the control scale.
  /// </summary>
  private int mJoystickSize;
  private int mActionButtonSize;
  private int mDroneButtonSize;
  private Material mHUDBackgroundMat;
  private ShipControl mShipControlScript;
  private GlobalData mGlobalDataScript;
  private GameMusicControl mMusicControlScript;
  private VoiceControl mVoiceControlScript;
  private LAudioPool mAudioPoolScript;
  private EnvSoundControl mEnvSoundControlScript;
  private LevelBuilder mLevelBuilderScript;
    
  //=============================================================================================================
  // PUBLIC
  //=============================================================================================================
  public void Start() {
    // Starting at zero makes the HUD fade in over the first second.
    mGlobalFade = 0f;
    mFPS = 25f;
    mFrameCount = 0;
    mFrameStartTime = Time.time;
    mMessageDisplayTime = 0f;
    // Each lookup relies on a scene object with exactly that name. GameObject.Find returns null
    // otherwise, and the member access on the same line then throws.
    mHUDBackgroundMat = GameObject.Find("BackgroundPlane").renderer.material;
    mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
    mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
    mMusicControlScript = GameObject.Find("AudioControl").GetComponent("GameMusicControl") as GameMusicControl;
    mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
    mAudioPoolScript = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
    mEnvSoundControlScript = GameObject.Find("AudioControl").GetComponent("EnvSoundControl") as EnvSoundControl;
    mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;

    // A base size of 100 with a scale of 1.25 gives 125; the cast drops any fraction.
    mJoystickSize = (int)(Defines.joystickSize*mGlobalDataScript.aControlScale);
    mActionButtonSize = (int)(Defines.actionButtonSize*mGlobalDataScript.aControlScale);
    mDroneButtonSize = (int)(Defines.droneButtonSize*mGlobalDataScript.aControlScale);

    LController.SetReleaseLock();
  }
  //=============================================================================================================
  public void FixedUpdate() {   
    //messages
    if(mMessageDisplayTime>0f)
      mMessageDisplayTime -= Time.fixedDeltaTime;  

    // Reaches 1 after one second of fixed steps, for example 50 steps of 0.02, and stays there.
    mGlobalFade = Math.Min(mGlobalFade+Time.fixedDeltaTime, 1f);
  }
  //=============================================================================================================
  public void Update() {
    //always apply latest hud fade to hud background plane
    mHUDBackgroundMat.SetColor("_EmitColor", new Color(0.5f, 0.9f, 1f, mGlobalFade*0.2f));
    
    //FPS calc
    mFrameCount++;
    // Every half second the count is doubled to give frames per second, so 31 frames show as 62.
    // The window restarts at the current time, so any overshoot past 0.5 s is not carried over.
    if(Time.time-mFrameStartTime >= 0.5f) {
      mFPS = mFrameCount*2;
      mFrameCount = 0;
      mFrameStartTime = Time.time;                    
    }
  }
  //=============================================================================================================
  public void OnGUI() {
    // Everything is drawn on repaint events only. Layout and input events skip the whole body, so
    // the message queue also advances only here.
    if(Event.current.type == EventType.repaint) {
      float scale = LAUX.GetHUDScale(480);
      
      GUI.skin = aGameHUDSkin;

      //get control info
      float cdDrone;
      ShipControl.eTDroneButtonMode buttonMode;
      int droneIndex;
      bool overCD;
      bool flashing;
      // Fills the drone slot index, its remaining cooldown, the button mode and the action-button
      // flags used below.
      mShipControlScript.ControlInfo(out droneIndex, out cdDrone, out buttonMode, out overCD, out flashing);
      
      //cheat hud
      if(mGlobalDataScript.aCheatHUD) {
        //speed
        mShipControlScript.GetShipPosSpeed(out mSpeed, out mPos);

        //music
        int tracksLoaded, totalTracks;
        mMusicControlScript.GetInfo(out tracksLoaded, out totalTracks); 

        //voice
        int totalVoiceClips, loadedVoiceClips;
        mVoiceControlScript.GetInfo(out loadedVoiceClips, out totalVoiceClips); 

        //env sound
        int totalEnvClips = 0, loadedEnvClips = 0;
        mEnvSoundControlScript.GetInfo(out loadedEnvClips, out totalEnvClips);   

        //sounds
        int playingSounds;
        int totalSounds;
        mAudioPoolScript.GetChannelInfo(out playingSounds, out totalSounds);
        int numClips = mAudioPoolScript.GetNumClips();

        //vox collision
        int voxLocal, voxLocalMax, queue, queueTotal;
        // mPos was just set by GetShipPosSpeed above.
        mLevelBuilderScript.GetVoxelInfo(out voxLocal, out voxLocalMax, out queue, out queueTotal, mPos);

        // Drawn at fixed pixel coordinates without the HUD scale matrix.
        GUI.Box(new Rect( 0f, 140f, 160f, 140f),
          "Speed: "+mSpeed.ToString("#,0.0000")+
          "\nPos: "+mPos.x.ToString("#,0.0")+", "+mPos.y.ToString("#,0.0")+
          "\nFPS: "+mFPS+" ("+Application.targetFrameRate+")"+
          "\nRes: "+Screen.width+"x"+Screen.height+
          "\nTracks: "+tracksLoaded+"/"+totalTracks+" ("+mMusicControlScript.GetTrackName()+")"+
          "\nVoice: "+loadedVoiceClips+"/"+totalVoiceClips+" ("+mVoiceControlScript.GetClipName()+")"+
          "\nENV: "+loadedEnvClips+"/"+totalEnvClips+" ("+mEnvSoundControlScript.GetClipName()+")"+
          "\nSFX: "+playingSounds+"/"+totalSounds+""+
          "\nSFX Clips: "+numClips+
          "\nAcc Vox: "+voxLocal+"/"+voxLocalMax+" ("+queue+")"+
          "\nAcc Que: "+queueTotal);
      }
          
      //messaging system
      if(mMessageQueue.Count > 0) {
        // A message lives for its length times the per-character time plus 2 s, the same formula
        // as in AddMessage and the hand-over below. It fades in during its first second and out
        // during its last. With a total of 5, a timer of 4.6 gives 1-(4.6-5+1)=0.4 and a timer of
        // 0.3 gives 0.3.
        float totalTime = mMessageQueue[0].Length*Defines.messageDisplayTime + 2f;
        float fadeMul = 1f;

        if(mMessageDisplayTime > totalTime-1f)
          fadeMul = 1f-(mMessageDisplayTime-totalTime+1f);
        else if(mMessageDisplayTime < 1f)
          fadeMul = mMessageDisplayTime;

        GUI.color = new Color(1f, 1f, 1f, fadeMul);
        
        // Scales about the top centre of the screen so the message stays horizontally centred. The
        // matrix is reset after the label so later draws are unaffected.
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width*.5f, 20f*scale)); 
        
        Vector2 rectSize = GUI.skin.GetStyle("label").CalcSize(new GUIContent(mMessageQueue[0]));
        // Adds 10 px of padding to the measured label width.
        rectSize.x += 10f;
  
        GUI.Label(new Rect((Screen.width-rectSize.x)/2, 40, rectSize.x, rectSize.y), mMessageQueue[0]);
        GUI.matrix = Matrix4x4.identity;
        
        // When the timer runs out, the head is dropped and the next message gets its own full
        // time. If none is left, the timer stays at or below zero until AddMessage sets it.
        if(mMessageDisplayTime <= 0f) {
          mMessageQueue.RemoveAt(0);
          if(mMessageQueue.Count > 0)
            mMessageDisplayTime = mMessageQueue[0].Length*Defines.messageDisplayTime + 2f;
        }
      }

      //drawing the buttons, color for malfunction, gray for cooldown
      Color colorNav = new Color(1f, 1f, 1f, mGlobalFade);
      Color colorAct = new Color(1f, 1f, 1f, mGlobalFade);
      Color colorDrone = new Color(1f, 1f, 1f, mGlobalFade);
      
      // The tint turns red when the ship reports that control is unavailable; alpha still follows
      // the fade.
      if(!mShipControlScript.GetNavigationControlState())          
        colorNav = new Color(1f, 0f, 0f, mGlobalFade);                              //color red

      if(!mShipControlScript.GetShieldControlState())          
        colorAct = new Color(1f, 0f, 0f, mGlobalFade);                              //color red
          
      if(!mShipControlScript.GetTDroneControlState())
        colorDrone = new Color(1f, 0f, 0f, mGlobalFade);                            //color red

      // Stays null if droneIndex is outside 0 to 3.
      Texture droneTex = null;

      //flash the action button
      if(flashing)
        colorAct = new Color(1f, 1f, 1f, 1f-Time.time*2.7f%0.7f);                   //flash over

      // With cooldown over, the ready textures are used and the button flashes while a drone is
      // being released; during cooldown the CD textures are shown without flashing.
      if(cdDrone<=0f) {
        if(buttonMode == ShipControl.eTDroneButtonMode.kReleasingDrone)
          colorDrone = new Color(1f, 1f, 1f, 1f-Time.time*2.7f%0.7f);               //flash over
        
        switch(droneIndex) {
          case 0:
            droneTex = aTexTDroneButton0;                                           //no cooldown drone0
            break;
          case 1:
            droneTex = aTexTDroneButton1;                                           //no cooldown drone1
            break;
          case 2:
            droneTex = aTexTDroneButton2;                                           //no cooldown drone2
            break;
          case 3:
            droneTex = aTexTDroneButton3;                                           //no cooldown drone3
            break;
        }
      } else {
        switch(droneIndex) {
          case 0:
            droneTex = aTexTDroneButtonCD0;                                         //cooldown drone0
            break;
          case 1:
            droneTex = aTexTDroneButtonCD1;                                         //cooldown drone1
            break;
          case 2:
            droneTex = aTexTDroneButtonCD2;                                         //cooldown drone2
            break;
          case 3:
            droneTex = aTexTDroneButtonCD3;                                         //cooldown drone3
            break;
        }
      }

      float offset;

      //TDRONE
      if(!LController.mControllerConnected || !mGlobalDataScript.aController) {
        if(!mGlobalDataScript.aLeftHanded) {
          //action
          GUI.color = colorAct;        
          offset = Screen.width - mActionButtonSize;

          // The pivot at the bottom-right corner keeps the scaled buttons anchored there. The
          // drone button sits directly above the action button.
          GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width,Screen.height)); 
          GUI.DrawTexture(new Rect(offset, Screen.height-mActionButtonSize, mActionButtonSize, mActionButtonSize), aTexActionButton);
          GUI.matrix = Matrix4x4.identity;  

          //tdrone
          GUI.color = colorDrone;
          offset = Screen.width - mDroneButtonSize;

          GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width,Screen.height)); 
          GUI.DrawTexture(new Rect(offset, Screen.height-mDroneButtonSize-mActionButtonSize, mDroneButtonSize, mDroneButtonSize), droneTex);
          GUI.matrix = Matrix4x4.identity;          
        } else {
          //action
          GUI.color = colorAct; 

          // Left-handed mode uses the same stack at the bottom-left, scaled about that corner.
          GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(0,Screen.height)); 
          GUI.DrawTexture(new Rect(0f, Screen.height-mActionButtonSize, mActionButtonSize, mActionButtonSize), aTexActionButton);
          GUI.matrix = Matrix4x4.identity;  

          //tdrone
          GUI.color = colorDrone;

          GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(0,Screen.height)); 
          GUI.DrawTexture(new Rect(0f, Screen.height-mDroneButtonSize-mActionButtonSize, mDroneButtonSize, mDroneButtonSize), droneTex);
          GUI.matrix = Matrix4x4.identity;
        } 
      }
      else {
        //tdrone only
        GUI.color = colorDrone;
        offset = Screen.width - mDroneButtonSize;

        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width,Screen.height)); 
        // With a controller the drone button takes the corner itself, because there is no action
        // button below it.
        GUI.DrawTexture(new Rect(offset, Screen.height - mDroneButtonSize, mDroneButtonSize, mDroneButtonSize), droneTex);
        GUI.matrix = Matrix4x4.identity;
      }         

      //joystick 
      if(!LController.mControllerConnected || !mGlobalDataScript.aController) {
        //joystick socket
        GUI.color = colorNav;    
        offset = 0f;
        float offsetT = 0f;

        // The joystick goes on the side opposite the buttons: bottom-left by default and
        // bottom-right when left-handed, scaled about that corner.
        if(mGlobalDataScript.aLeftHanded) {
          offset = Screen.width;
          offsetT = offset-mJoystickSize;
        }
        
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(offset, Screen.height)); 
        GUI.DrawTexture(new Rect(offsetT, Screen.height-mJoystickSize, mJoystickSize, mJoystickSize), aTexStickSocket);
        // The knob is half the socket size and is centred in the socket before mStickOffset moves
        // it. With a size of 128 (integer division), it is drawn at offsetT+32 and height-96, 64
        // px square, so its centre matches the socket's.
        GUI.DrawTexture(new Rect(mStickOffset.x+mJoystickSize/4+offsetT, Screen.height-mJoystickSize/4*3+mStickOffset.y, mJoystickSize/2, mJoystickSize/2), aTexStick);
        GUI.matrix = Matrix4x4.identity;

        //permaPause
        GUI.color = new Color(1f, 1f, 1f, 0.4f);   
        // A 32 px pause icon in the top-right corner, unscaled, shown only in the touch layout.
        GUI.DrawTexture(new Rect(Screen.width-32, 0, 32, 32), aTexPause);
      }
    }
  }
  //=============================================================================================================
   
  //=============================================================================================================
  // ?PUBLIC
  //=============================================================================================================
  public void AddMessage(string message) {
    // The timer is set only when no message is running. Otherwise the new message waits and gets
    // its time in OnGUI when it reaches the head.
    mMessageQueue.Add(message);
    if(mMessageDisplayTime <= 0f)
      mMessageDisplayTime = message.Length*Defines.messageDisplayTime + 2f;
  }
  //=============================================================================================================
  public void SetJoystickPos(Vector2 pos) {
    // Longer vectors are scaled onto the unit circle so diagonals cannot exceed full deflection,
    // and each axis is then limited to ±1.
    if(pos.magnitude > 1)
      pos /= pos.magnitude;

    // Full deflection moves the knob by half the socket size, and y is negated because GUI y grows
    // downward. With a size of 128, (3,4) becomes (0.6,0.8) and then (38.4,-51.2), so the knob
    // moves up and right.
    mStickOffset.x = mJoystickSize * LAUX.Limit(pos.x, -1f, 1f) * 0.5f;
    mStickOffset.y = mJoystickSize * -LAUX.Limit(pos.y, -1f, 1f) * 0.5f;
  }
  //=============================================================================================================
  public float GetGlobalFade() {
    // Between 0 and 1; see mGlobalFade.
    return mGlobalFade;
  }
  //=============================================================================================================
}
