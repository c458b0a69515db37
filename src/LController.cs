/*
 * Maps one game controller onto polled buttons, both analog sticks and eight directional zones of
 * the left stick, all held in static members so any script can query input without a reference.
 * Each frame, Update first asks the Moga_ControllerManager found in Start whether a controller is
 * connected. If not, it compares the first joystick name against cModels at most once every 101
 * frames, and rebinds key codes and axis names when the model changes. Each enabled KeyWrapper and
 * StickWrapper is then polled once, and callers read the stored results. Wrappers start disabled
 * and Update skips them until Enable(true) is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LController : MonoBehaviour
{
	/// <summary>
	/// MogaPro and MogaPocket send sticks and buttons through Moga_Input; every other value reads
	/// Unity's Input with the axis names and key codes set in Update.
	/// </summary>
	public enum eModel
	{
		None,
		MogaPro,
		MogaPocket,
		MogaHID,
		PS3,
		XBox,
		Gamestick,
	}
	
	/// <summary>
	/// Pairs a joystick name with a model; Update matches it by exact, case-sensitive string
	/// equality against the first name from Input.GetJoystickNames.
	/// </summary>
	public class Model
	{
		public string mName;
		public eModel mModel;
		
		public Model( string name, eModel model )
		{
			mName = name;
			mModel = model;
		}
	}

	/// <summary>
	/// Searched in order and the first exact match wins; two different names both map to PS3.
	/// </summary>
	private static Model[] cModels = {
		new Model( "Broadcom Bluetooth HID", eModel.MogaHID		),
		new Model( "Sony PLAYSTATION(R)3 Controller", eModel.PS3),
		new Model( "PLAYSTATION(R)3 Controller", eModel.PS3)
	};

	private static GameObject mMogaManagerObject;
	private static Moga_ControllerManager mMogaManagerScript;
	/// <summary>
	/// True only when Start found both the "Controller" object and its Moga_ControllerManager, and
	/// it guards every call into mMogaManagerScript in Update.
	/// </summary>
	internal static bool mMogaInit;
	internal static bool mControllerConnected;
	/// <summary>
	/// Frames left before the next joystick-name scan; the scan runs when it reaches 0 or below.
	/// </summary>
	private static int mControllerCheckCD;
	/// <summary>
	/// Read by both wrapper types to choose Moga_Input or Input, and compared in Update so bindings
	/// are rewritten only when the model changes.
	/// </summary>
	private static eModel mCurrentModel;
	private static bool mInvertY;
	
	internal static KeyWrapper mButtonA;	
	internal static KeyWrapper mButtonB;	
	internal static KeyWrapper mButtonX;	
	internal static KeyWrapper mButtonY;	
	internal static KeyWrapper mButtonSelect;	
	internal static KeyWrapper mButtonStart;	
	internal static KeyWrapper mButtonL1;	
	internal static KeyWrapper mButtonR1;	
	internal static KeyWrapper mButtonPadUp;	
	internal static KeyWrapper mButtonPadDown;	
	internal static KeyWrapper mButtonPadLeft;	
	internal static KeyWrapper mButtonPadRight;
	
	/// <summary>
	/// Directional zones named by angle in degrees; all of them read the left stick.
	/// </summary>
	internal static StickWrapper mStickL0;
	internal static StickWrapper mStickL60;
	internal static StickWrapper mStickL90;
	internal static StickWrapper mStickL120;
	internal static StickWrapper mStickL180;
	internal static StickWrapper mStickL240;
	internal static StickWrapper mStickL270;
	internal static StickWrapper mStickL300;

	/// <summary>
	/// Input Manager axis names for non-Moga models, filled by the name scan and cleared when a
	/// Moga controller connects.
	/// </summary>
	private static string mStickLAxisX;
	private static string mStickLAxisY;
	private static string mStickRAxisX;
	private static string mStickRAxisY;
	private static string mPadAxisX;
	private static string mPadAxisY;

	// Use this for initialization
	void Start( )
	{
		// Static fields outlive this component, so Start resets them each time it runs.
		mMogaInit				= false;
		mControllerConnected 	= false;
		mControllerCheckCD		= 0;
		mCurrentModel			= eModel.None;
		mInvertY				= false;
		mStickLAxisX 			= string.Empty;
		mStickLAxisY 			= string.Empty;
		mStickRAxisX 			= string.Empty;
		mStickRAxisY 			= string.Empty;
		
		// find moga controller object
		mMogaManagerObject		= GameObject.Find("Controller");
		if ( mMogaManagerObject != null )
		{
			// check for script
			mMogaManagerScript = mMogaManagerObject.GetComponent<Moga_ControllerManager>();
			if ( mMogaManagerScript != null )
			{
				// set moga bindings
				Moga_Input.RegisterMogaController();
				// From here on, Update polls the manager's connection every frame.
				mMogaInit = true;
			}
		}
		
		// buttons are bound once a controller is found
		mButtonA 		= new KeyWrapper( KeyCode.None );
		mButtonB 		= new KeyWrapper( KeyCode.None );
		mButtonX 		= new KeyWrapper( KeyCode.None );
		mButtonY 		= new KeyWrapper( KeyCode.None );
		mButtonSelect 	= new KeyWrapper( KeyCode.None );
		mButtonStart 	= new KeyWrapper( KeyCode.None );
		mButtonL1 		= new KeyWrapper( KeyCode.None );
		mButtonR1 		= new KeyWrapper( KeyCode.None );
		mButtonPadUp 	= new KeyWrapper( KeyCode.None );
		mButtonPadDown 	= new KeyWrapper( KeyCode.None );
		mButtonPadLeft 	= new KeyWrapper( KeyCode.None );
		mButtonPadRight	= new KeyWrapper( KeyCode.None );
		 
		// create stick wrapper objects... angles in degrees
		mStickL0		= new StickWrapper( 0f, 28f );
		// Tolerances are compared with the unsigned Vector2.Angle, so 28 accepts pushes within 28
		// degrees either side of a zone's direction; the 90 and 270 zones use 30.
		mStickL90		= new StickWrapper( 90f, 30f );
		mStickL180		= new StickWrapper( 180f, 28f );
		mStickL270		= new StickWrapper( 270f, 30f );
		
		mStickL60		= new StickWrapper( 60f, 28f );
		mStickL120		= new StickWrapper( 120f, 28f );
		mStickL240		= new StickWrapper( 240f, 28f );
		mStickL300		= new StickWrapper( 300f, 28f );
	}
	 
	/// <summary>
	/// Reports the held state of the four face buttons only, not a fresh press, and reads what
	/// Update last polled, so a button that was never enabled stays false.
	/// </summary>
	public static bool AnyButtonDown( )
	{
		if ( mControllerConnected )
		{
			return mButtonA.KeyDown( ) || mButtonB.KeyDown( ) || mButtonX.KeyDown( ) || mButtonY.KeyDown( ) ;
		}
		return false;
	}
	
	/// <summary>
	/// Reads the axes directly on each call instead of through the zone wrappers. The Moga vertical
	/// axis is negated, other models flip Y when mInvertY is set, and the zero vector is returned
	/// while disconnected.
	/// </summary>
	public static Vector2 GetStickLeft( )
	{
		if ( mControllerConnected )
		{
			Vector2 leftStick;
			if ( mCurrentModel == eModel.MogaPro || mCurrentModel == eModel.MogaPocket )
			{
				// moga specific controls
				leftStick.x = Moga_Input.GetAxis( "Horizontal" );
				leftStick.y = -Moga_Input.GetAxis( "Vertical" );
			}
			else
			{
				leftStick.x = Input.GetAxis( mStickLAxisX );
				leftStick.y = Input.GetAxis( mStickLAxisY );
				
				if ( mInvertY )
				{
					leftStick.y *= -1f;
				}
			}		
			return leftStick;
		}
		return Vector2.zero;
	}
	
	/// <summary>
	/// Same scheme as GetStickLeft, using the Moga look axes or the right-stick axis names.
	/// </summary>
	public static Vector2 GetStickRight( )
	{
		if ( mControllerConnected )
		{
			Vector2 rightStick;
			if ( mCurrentModel == eModel.MogaPro || mCurrentModel == eModel.MogaPocket )
			{
				// moga specific controls
				rightStick.x = Moga_Input.GetAxis( "LookHorizontal" );
				rightStick.y = -Moga_Input.GetAxis( "LookVertical" );
			}
			else
			{
				rightStick.x = Input.GetAxis( mStickRAxisX );
				rightStick.y = Input.GetAxis( mStickRAxisY );
				
				if ( mInvertY )
				{
					rightStick.y *= -1f;
				}
			}	
			return rightStick;
		}
		return Vector2.zero;
	}

    /// <summary>
    /// Puts every button and zone into release lock, so an input already held reads as up until it
    /// is let go. For example, an A press held across a screen change does not register on the new
    /// screen. Nothing happens while disconnected.
    /// </summary>
    public static void SetReleaseLock( )
    {
		if ( mControllerConnected )
		{
			mButtonA.SetReleaseLock();
			mButtonB.SetReleaseLock();
			mButtonX.SetReleaseLock();
			mButtonY.SetReleaseLock();
			mButtonSelect.SetReleaseLock();
			mButtonStart.SetReleaseLock();
			mButtonL1.SetReleaseLock();
			mButtonR1.SetReleaseLock();
			mButtonPadUp.SetReleaseLock();
			mButtonPadDown.SetReleaseLock();
			mButtonPadLeft.SetReleaseLock();
			mButtonPadRight.SetReleaseLock();

			mStickL0.SetReleaseLock();
			mStickL60.SetReleaseLock();
			mStickL90.SetReleaseLock();
			mStickL120.SetReleaseLock();
			mStickL180.SetReleaseLock();
			mStickL240.SetReleaseLock();
			mStickL270.SetReleaseLock();
			mStickL300.SetReleaseLock();
		}
	}
		
	public static eModel GetControllerModel( )
	{
		return mCurrentModel;
	}
	
	/// <summary>
	/// Left wins over right and up wins over down when both are held. The result is normalized, so
	/// the diagonal (-1, 1) becomes about (-0.707, 0.707), and zero stays zero. There is no
	/// connection check, but KeyDown stays false unless Update has polled the enabled pad buttons.
	/// </summary>
	public static Vector2 GetPadVector( )
	{
		Vector2 padVector = Vector2.zero;
		if ( mButtonPadLeft.KeyDown( ) )
		{
			padVector.x = -1f;
		}
		else if ( mButtonPadRight.KeyDown( ) )
		{
			padVector.x = 1f;
		}
		
		if ( mButtonPadUp.KeyDown( ) )
		{
			padVector.y = 1f;
		}
		else if ( mButtonPadDown.KeyDown( ) )
		{
			padVector.y = -1f;
		}
		return padVector.normalized;
	}
	
	// Update is called once per frame
	void Update( )
	{
		// first check moga
		if ( mMogaInit && mMogaManagerScript.isControllerConnected( ) )
		{
			// The Moga connection is checked every frame with no cooldown and takes priority over
			// any joystick found by name.
			mControllerConnected = true;
			
			// do this on connection
			if ( mCurrentModel != eModel.MogaPro && mCurrentModel != eModel.MogaPocket )
			{
				// Runs only on the frame the model first changes to a Moga type, because
				// mCurrentModel is set just below. Clearing the pad axis names makes the D-pad
				// buttons fall back to the key codes supplied by the manager.
				mStickLAxisX 	= string.Empty;
				mStickLAxisY 	= string.Empty;
				mStickRAxisX 	= string.Empty;
				mStickRAxisY 	= string.Empty;
				mPadAxisX 		= string.Empty;
				mPadAxisY 		= string.Empty;
				
				mButtonA.SetKeyCode( mMogaManagerScript.p1ButtonA );
				mButtonB.SetKeyCode( mMogaManagerScript.p1ButtonB );
				mButtonX.SetKeyCode( mMogaManagerScript.p1ButtonX );
				mButtonY.SetKeyCode( mMogaManagerScript.p1ButtonY );
				mButtonSelect.SetKeyCode( mMogaManagerScript.p1ButtonSelect );
				mButtonStart.SetKeyCode( mMogaManagerScript.p1ButtonStart );
				mButtonL1.SetKeyCode( mMogaManagerScript.p1ButtonL1 );
				mButtonR1.SetKeyCode( mMogaManagerScript.p1ButtonR1 );
				mButtonPadUp.SetKeyCode( mMogaManagerScript.p1ButtonDPadUp );
				mButtonPadDown.SetKeyCode( mMogaManagerScript.p1ButtonDPadDown );
				mButtonPadLeft.SetKeyCode( mMogaManagerScript.p1ButtonDPadLeft );
				mButtonPadRight.SetKeyCode( mMogaManagerScript.p1ButtonDPadRight );
			}
			
			// Re-chosen on every connected frame, so a change from Pro to Pocket takes effect
			// without rebinding.
			if ( mMogaManagerScript.isControllerMogaPro( ) )
			{
				mCurrentModel = eModel.MogaPro;
			}
			else
			{
				mCurrentModel = eModel.MogaPocket;
			}
		}
		else
		{
			// try manually finding a joystick
			if ( mControllerCheckCD <= 0 )
			{
				// Connection is cleared at each scan and restored only by a name match; between
				// scans the last result stands. Trace: with CD at 0 the scan runs and sets CD to
				// 100, the next 100 frames count it back to 0, and the frame after that scans
				// again, so scans run once every 101 frames.
				mControllerConnected = false;
				
				string[] names = Input.GetJoystickNames( );
				// Only names[0] is compared, so a controller in any later slot is not recognised.
				if ( names.Length > 0 )
				{
					for ( int i = 0; i < cModels.Length; i++ )
					{
						if ( names[0] == cModels[i].mName )
						{
							// Bindings are rewritten only on a model change. mCurrentModel is not
							// cleared when a scan finds no match, so reconnecting the same model
							// also keeps the existing bindings.
							if ( mCurrentModel != cModels[i].mModel )
							{
								// set button bindings and axis bindings
								switch ( cModels[i].mModel )
								{
								// The MogaHID and PS3 cases set identical axes, inversion and
								// buttons. Select and the D-pad keys are None, so the pad buttons
								// come only from the StickAxis5 and StickAxis6 readings in the
								// polling pass below.
								case eModel.MogaHID:
									mStickLAxisX 	= "StickAxis1";
									mStickLAxisY 	= "StickAxis2";
									mStickRAxisX 	= "StickAxis3";
									mStickRAxisY 	= "StickAxis4";
									mPadAxisX 		= "StickAxis5";
									mPadAxisY 		= "StickAxis6";

									mStickL0.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL90.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL180.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL270.SetAxisNames( mStickLAxisX, mStickLAxisY );

									mStickL60.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL120.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL240.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL300.SetAxisNames( mStickLAxisX, mStickLAxisY );
									
									mInvertY = true;
									
									mButtonA.SetKeyCode( KeyCode.Joystick1Button0 );
									mButtonB.SetKeyCode( KeyCode.Joystick1Button1 );
									mButtonX.SetKeyCode( KeyCode.Joystick1Button2 );
									mButtonY.SetKeyCode( KeyCode.Joystick1Button3 );
									mButtonL1.SetKeyCode( KeyCode.Joystick1Button4 );
									mButtonR1.SetKeyCode( KeyCode.Joystick1Button5 );
									mButtonSelect.SetKeyCode( KeyCode.None );
									mButtonStart.SetKeyCode( KeyCode.Joystick1Button10 );
									mButtonPadUp.SetKeyCode( KeyCode.None );
									mButtonPadDown.SetKeyCode( KeyCode.None );
									mButtonPadLeft.SetKeyCode( KeyCode.None );
									mButtonPadRight.SetKeyCode( KeyCode.None );
									break;
									
								case eModel.PS3:
									mStickLAxisX 	= "StickAxis1";
									mStickLAxisY 	= "StickAxis2";
									mStickRAxisX 	= "StickAxis3";
									mStickRAxisY 	= "StickAxis4";
									mPadAxisX 		= "StickAxis5";
									mPadAxisY 		= "StickAxis6";
									
									mStickL0.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL90.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL180.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL270.SetAxisNames( mStickLAxisX, mStickLAxisY );

									mStickL60.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL120.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL240.SetAxisNames( mStickLAxisX, mStickLAxisY );
									mStickL300.SetAxisNames( mStickLAxisX, mStickLAxisY );
									
									mInvertY = true;
									
									mButtonA.SetKeyCode( KeyCode.Joystick1Button0 );
									mButtonB.SetKeyCode( KeyCode.Joystick1Button1 );
									mButtonX.SetKeyCode( KeyCode.Joystick1Button2 );
									mButtonY.SetKeyCode( KeyCode.Joystick1Button3 );
									mButtonL1.SetKeyCode( KeyCode.Joystick1Button4 );
									mButtonR1.SetKeyCode( KeyCode.Joystick1Button5 );
									mButtonSelect.SetKeyCode( KeyCode.None );
									mButtonStart.SetKeyCode( KeyCode.Joystick1Button10 );
									mButtonPadUp.SetKeyCode( KeyCode.None );
									mButtonPadDown.SetKeyCode( KeyCode.None );
									mButtonPadLeft.SetKeyCode( KeyCode.None );
									mButtonPadRight.SetKeyCode( KeyCode.None );
									break;
								}
							}
							
							mCurrentModel = cModels[i].mModel;
							mControllerConnected = true;
							break;
						}
					}
				}
				

				// The cooldown restarts whether or not a match was found.
				mControllerCheckCD = 100;
			}
			else
			{
				mControllerCheckCD--;
			}

		}
		
		// Only enabled wrappers are polled; while disconnected, no wrapper updates and each keeps
		// the state of its last polled frame.
		if ( mControllerConnected )
		{
			if ( mButtonA.mEnabled )
			{
				mButtonA.UpdateButtonState( );
			}
		
			if ( mButtonB.mEnabled )
			{
				mButtonB.UpdateButtonState( );
			}
			if ( mButtonX.mEnabled )
			{
				mButtonX.UpdateButtonState( );
			}
			if ( mButtonY.mEnabled )
			{
				mButtonY.UpdateButtonState( );
			}
			if ( mButtonSelect.mEnabled )
			{
				mButtonSelect.UpdateButtonState( );
			}
			if ( mButtonStart.mEnabled )
			{
				mButtonStart.UpdateButtonState( );
			}
			if ( mButtonL1.mEnabled )
			{
				mButtonL1.UpdateButtonState( );
			}
			if ( mButtonR1.mEnabled )
			{
				mButtonR1.UpdateButtonState( );
			}
			if ( mButtonPadUp.mEnabled )
			{
				// Up is a negative reading on mPadAxisY, down positive, left negative on mPadAxisX
				// and right positive, with any nonzero value counting. Passing false does not
				// force a release: UpdateButtonState then reads the button's own key code, so Moga
				// D-pad keys still work while the axis names are empty.
				if ( mPadAxisY.Length > 0 && Input.GetAxis( mPadAxisY ) < 0f )
				{
					mButtonPadUp.UpdateButtonState( true );	
				}
				else
				{
					mButtonPadUp.UpdateButtonState( false );					
				}
			}
			if ( mButtonPadDown.mEnabled )
			{
				if ( mPadAxisY.Length > 0 && Input.GetAxis( mPadAxisY ) > 0f )
				{
					mButtonPadDown.UpdateButtonState( true );	
				}
				else
				{
					mButtonPadDown.UpdateButtonState( false );					
				}
			}
			if ( mButtonPadLeft.mEnabled )
			{
				if ( mPadAxisX.Length > 0 && Input.GetAxis( mPadAxisX ) < 0f )
				{
					mButtonPadLeft.UpdateButtonState( true );	
				}
				else
				{
					mButtonPadLeft.UpdateButtonState( false );					
				}
			}
			if ( mButtonPadRight.mEnabled )
			{
				if ( mPadAxisX.Length > 0 && Input.GetAxis( mPadAxisX ) > 0f )
				{
					mButtonPadRight.UpdateButtonState( true );	
				}
				else
				{
					mButtonPadRight.UpdateButtonState( false );					
				}
			}
			// Each zone reads the stick axes itself, so eight zones mean eight reads of the same
			// axes per frame.
			if ( mStickL0.mEnabled )
			{
				mStickL0.UpdateStickState( );
			}
			if ( mStickL60.mEnabled )
			{
				mStickL60.UpdateStickState( );
			}
			if ( mStickL90.mEnabled )
			{
				mStickL90.UpdateStickState( );
			}
			if ( mStickL120.mEnabled )
			{
				mStickL120.UpdateStickState( );
			}
			if ( mStickL180.mEnabled )
			{
				mStickL180.UpdateStickState( );
			}
			if ( mStickL240.mEnabled )
			{
				mStickL240.UpdateStickState( );
			}
			if ( mStickL270.mEnabled )
			{
				mStickL270.UpdateStickState( );
			}
			if ( mStickL300.mEnabled )
			{
				mStickL300.UpdateStickState( );
			}
		
		}

	}

	/// <summary>
	/// Turns a key code, or a forced state, into held and just-pressed flags that
	/// LController.Update refreshes once per frame. It also has a release lock that hides a press
	/// already in progress.
	/// </summary>
	public class KeyWrapper
	{
		private KeyCode mButtonCode;
		private bool mKeyDown;
		private bool mKeyTriggered;
		private bool mReleaseLock;
		internal bool mEnabled;
		
		/// <summary>
		/// The default 0 is KeyCode.None; the wrapper stays disabled until Enable(true).
		/// </summary>
		public KeyWrapper( KeyCode buttonCode = 0 )
		{
			 mButtonCode = buttonCode; 
			 mKeyDown = false;
			 mKeyTriggered = false;
			 mReleaseLock = false;
			 mEnabled = false;
		}
		
		/// <summary>
		/// Takes effect on the next poll and leaves the current flags untouched.
		/// </summary>
		public void SetKeyCode( KeyCode keyCode )
		{
			mButtonCode = keyCode;
		}
		
		/// <summary>
		/// Enables the key. must be enabled before use!
		/// </summary>
		/// <param name='state'>
		/// State.
		/// </param>		
		public void Enable( bool state )
		{
			// Switching in either direction locks, so a button held during the switch must be
			// released before it counts.
			if ( state != mEnabled )
			{
				// reset lock state when switching
				SetReleaseLock( );
			}
			
			mEnabled = state;
		}

		// Queue the Up Down state (call when not using KeyDown!)
		public bool KeyTriggered( )
		{
			// Returns true once per press and consumes it. The flag is also cleared on release, so
			// a press not read before the button comes back up is lost.
			bool triggered = mKeyTriggered;
			mKeyTriggered = false;
			return triggered;
		}
		
		public bool KeyDown( )
		{
			 return mKeyDown; 
		}
		
		/// <summary>
		/// Clears the flags at once; the lock lifts on the first poll that finds the button up.
		/// </summary>
		public void SetReleaseLock( )
		{
			mReleaseLock = true;
			mKeyDown = false;
			mKeyTriggered = false;
		}
		
		public void UpdateButtonState( bool state = false )
		{
			bool buttonDown = false;
			
			// override button state if 'state' is passed in (for things like axis buttons)
			if ( state )
			{
				buttonDown = true;
			}
			else
			{
				// The Moga path passes the code straight to Moga_Input.GetKey without the None
				// check used below.
				if ( LController.mCurrentModel == eModel.MogaPro || LController.mCurrentModel == eModel.MogaPocket )
				{
					buttonDown = Moga_Input.GetKey( mButtonCode );
				}
				else
				{
					buttonDown = Input.GetKey( mButtonCode ) && mButtonCode != KeyCode.None;
				}
			}
			
			
			if ( buttonDown )
			{
				// Trace: if the lock is set while A is held, every frame with A down reads as up
				// with no trigger. The first frame with A up clears the lock, and the next press
				// triggers normally.
				if ( !mReleaseLock )
				{
					if ( !mKeyDown )
					{
						// just pressed a key
						mKeyTriggered = true;
					}
					
					mKeyDown = true;
				}
				else
				{
					// waiting for release
					mKeyTriggered = false;
					mKeyDown = false;
				}
			}
			else
			{
				mKeyTriggered = false;
				mKeyDown = false;
				mReleaseLock = false;
			}
		}
		
	}
	
	/// <summary>
	/// Treats one direction of the left stick as a digital button that is held while the stick is
	/// pushed past magnitude 0.9 within mTolerance degrees of mDirection.
	/// </summary>
	public class StickWrapper
	{
		private Vector2 mDirection;
		private float mTolerance;
		/// <summary>
		/// True while the stick is below the magnitude threshold, so a trigger needs the stick to
		/// reach the rim from inside rather than slide along it.
		/// </summary>
		private bool mStickMaxReleased;
		private bool mStickHold;
		private bool mStickHoldTriggered;
		private bool mReleaseLock;
		private string mAxisNameX;
		private string mAxisNameY;
		internal bool mEnabled;
		
		public StickWrapper( float direction, float tolerance )
		{
			// The angle is negated and converted to radians before LAUX.RotateVector2D turns
			// Vector2.up by it to give this zone's direction.
			mDirection = LAUX.RotateVector2D( Vector2.up, direction * -Mathf.Deg2Rad );
			mTolerance = tolerance;
			mStickMaxReleased = true;
			mStickHold = false;
			mStickHoldTriggered = false;
			mReleaseLock = false;
			mAxisNameX = string.Empty;
			mAxisNameY = string.Empty;
			mEnabled = false;
		}
		
		/// <summary>
		/// Sets the axis names.
		/// Axis are defined in Input Manager  
		/// </summary>
		/// <param name='x'>
		/// base axis to X on a thumbstick
		/// </param>
		/// <param name='y'>
		/// base axis to Y on a thumbstick
		/// </param>
		public void SetAxisNames( string x, string y )
		{
			// Used only for non-Moga models; the Moga path reads its own fixed axis names.
			mAxisNameX = x;
			mAxisNameY = y;
		}
		
		/// <summary>
		/// Enables the stick. must be enabled before use!
		/// </summary>
		/// <param name='state'>
		/// State.
		/// </param>		
		public void Enable( bool state )
		{
			if ( state != mEnabled )
			{
				// reset lock state when switching
				SetReleaseLock( );
			}
			
			mEnabled = state;
		}
		
		// queue the trigger state (call when not using StickHold!)
		public bool MaxTriggered( )
		{
			// One-shot like KeyTriggered, and likewise cleared when the stick leaves the zone
			// before it is read.
			bool trigger = mStickHoldTriggered;
			mStickHoldTriggered = false;
			return trigger;
		}
		
		public bool StickHold( )
		{
			return mStickHold;
		}
		
		/// <summary>
		/// Unlike the KeyWrapper version, this only sets the flag. The hold flags clear on the next
		/// update that still sees the stick in the zone.
		/// </summary>
		public void SetReleaseLock( )
		{
			mReleaseLock = true;
		}
		
		public void UpdateStickState( )
		{
			Vector2 joyVector = Vector2.zero;
			if ( LController.mCurrentModel == eModel.MogaPro || LController.mCurrentModel == eModel.MogaPocket )
			{
				// moga specific controls
				joyVector.x = Moga_Input.GetAxis( "Horizontal" );
				joyVector.y = -Moga_Input.GetAxis( "Vertical" );
			}
			else
			{
				joyVector.x = Input.GetAxis( mAxisNameX );
				joyVector.y = Input.GetAxis( mAxisNameY );
				
				if ( LController.mInvertY )
				{
					joyVector.y *= -1f;
				}
			}
			
			// Only pushes near the rim count: (0.6, 0.6) has magnitude about 0.85 and reads as
			// released, while (0.7, 0.7) is about 0.99 and counts.
			float mag = joyVector.magnitude;
			
			// check for max joystick magnitude
			if ( mag > 0.9f )
			{
				// check for angle and threshold
				if ( Vector2.Angle( joyVector, mDirection ) < mTolerance )
				{
					// Vector2.Angle is unsigned, from 0 to 180, so a tolerance of 28 covers a
					// 56-degree arc centred on mDirection.
					if ( !mReleaseLock )
					{
						// If the stick sweeps along the rim from another zone, mStickMaxReleased
						// stays false, so this zone becomes held without a trigger.
						if ( !mStickHold && mStickMaxReleased )
						{
							mStickHoldTriggered = true;
						}
						
						mStickHold = true;
					}
					else
					{
						mStickHoldTriggered = false;
						mStickHold = false;
					}
				}
				else
				{
					// At the rim but outside this zone, hold ends and the lock lifts, the same as
					// a full release except that mStickMaxReleased stays false.
					mStickHoldTriggered = false;
					mStickHold = false;
					mReleaseLock = false;
				}
				mStickMaxReleased = false;
			}
			else
			{
				mStickHoldTriggered = false;
				mStickHold = false;
				mReleaseLock = false;
				mStickMaxReleased = true;
			}
		}		
	}
}
