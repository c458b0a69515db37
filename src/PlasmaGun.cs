/*
 * A turret aims at the ship while it is within a box around the head, fires plasma projectiles in
 * volleys, and drives a servo sound from its turning speed. FixedUpdate handles aiming, charging
 * and firing, and Update tints the glow from the stored energies. mShotEnergy paces single shots.
 * mVolleyEnergy refills mShotCount to aVolleyCount, but each shot resets it. The turret goes idle
 * when aHasEnergy is false or a linked scanner reports success.
 */
using UnityEngine;

public class PlasmaGun : MonoBehaviour
{
	public bool aHasEnergy = true;
	/// <summary>
	/// These are per-second rates toward 1. With aShotRegen 2, a shot is possible every 0.5 s; with
	/// aVolleyRegen 0.5, a refill needs 2 s without firing.
	/// </summary>
	public float aShotRegen = 2.0f;
	public float aVolleyRegen = 0.5f;
	public int aVolleyCount = 3;
	public float aServoSpeedMax = 2.0f;
	public int aScannerID;
	public int aEnergyID;
	public Scanner aScanner;
	
	/// <summary>
	/// Shots left in the current volley. It starts at 0, so the first shot waits for a full volley
	/// charge.
	/// </summary>
	private int mShotCount;
	private float mVolleyEnergy;
	private float mShotEnergy;
	private float mRotX;
	private float mRotY;
	private float mOldRotX;
	private float mOldRotY;
	/// <summary>
	/// Pushes the head back along its local z. It is set to 0.1 on each shot and decays 5% per
	/// fixed step.
	/// </summary>
	private float mHeadKnockback;
	private Color mEnergyColor;
	private float mMotorVolume;
	private float mMotorPitchShift;
	private Vector3 mPos;
	private Transform mTransform;
	private Transform mTransformY;
	private Transform mTransformHead;
	private Material mGlowMat;
	private Vector3 mHeadOrigPos;
	private GameObject mPlasmaProjectileObj;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_plasmaGun1 = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_plasmaGun2 = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_servoMotor1 = new LAudioPool.sClipID();
	
	private LNoise mNoise = new LNoise();
	
	// Use this for initialization
	public void Start ()
	{
		mShotCount = 0;
		mRotX = 0.0f;
		mRotY = 0.0f;
		mOldRotX = 0.0f;
		mOldRotY = 0.0f;
		mHeadKnockback = 0.0f;
		mVolleyEnergy = 0.0f;
		mShotEnergy = 0.0f;
		mMotorVolume = 0.0f;
		mMotorPitchShift = 0.0f;
		mPos = transform.position;
		mTransform = transform;
		mTransformY = transform.Find("PlasmaGunTrs").transform.Find("Gun").transform;
		mTransformHead = mTransformY.Find("Head").transform;
		mGlowMat = mTransformHead.Find("Glow").renderer.material;
		mHeadOrigPos = mTransformHead.localPosition;
		mPlasmaProjectileObj = LAUX.FindGameObjectFullPath("/SourceObjects/PlasmaProjectile");
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_plasmaGun1.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_plasmaGun1");
		mCLIPID_plasmaGun2.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_plasmaGun2");
		mCLIPID_servoMotor1.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_servoMotor1");
		
		// An energy ID outside the color table falls back to the default color.
		if (aEnergyID<0 || aEnergyID >= Defines.energyColors.Length)
		{
			mEnergyColor = Defines.defaultEnergyColor;
		}
		else
		{
			mEnergyColor = Defines.energyColors[aEnergyID];
		}
	}
	
	public void FixedUpdate ()
	{
		if (aHasEnergy && !mShipControlScript.IsShipDestroyed())
		{
			if (aScanner==null || !aScanner.IsScanSuccessful())
			{
				bool activate;
				Vector3 distance = mShipControlScript.GetShipPosition()-mTransformHead.position;
				
				// The turret activates only when the ship is within 6 units horizontally and 4
				// units vertically of the head.
				if (System.Math.Abs(distance.x)<6.0f && System.Math.Abs(distance.y)<4.0f)
				{
					activate = true;
				}
				else
				{
					activate = false;
				}
				
				if (activate)
				{
					// rotate gun
					Vector3 shipPos = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition());
					// The aim point is 0.6 below the ship's position, in the turret's local space.
					shipPos.y -= 0.6f;
					float sign = 1.0f;
					// The yaw target is the 0 to 180 degree angle between -forward and the ship's
					// horizontal direction, negated when the ship is on +x. A ship at local
					// (1,0,-1) gives -45.
					float rotYTarget = Vector3.Angle(-Vector3.forward, new Vector3(shipPos.x, 0.0f, shipPos.z));
					if (shipPos.x>0.0f)
					{
						sign = -1.0f;
					}
					rotYTarget *= sign;
					float rotYDelta = rotYTarget-mRotY;
					int deltaSign = System.Math.Sign(rotYDelta);
					// The servo eases by moving 8% of the remaining error per step, capped at
					// aServoSpeedMax. An error of 10 gives 0.8; an error of 50 gives 4, capped to
					// 2.
					rotYDelta = System.Math.Min(0.08f*System.Math.Abs(rotYDelta), aServoSpeedMax);
					mOldRotY = mRotY;
					mRotY += rotYDelta*deltaSign;
					mTransformY.localRotation = Quaternion.Euler(0, mRotY, 0);
					
					// rotate head
					float rotXTarget = Vector3.Angle(Vector3.left*sign, new Vector3(shipPos.x, shipPos.y, 0.0f));
					if (shipPos.y<0.0f)
					{
						rotXTarget *= -1;
					}
					float rotXDelta = rotXTarget-mRotX;
					deltaSign = System.Math.Sign(rotXDelta);
					rotXDelta = System.Math.Min(0.08f*System.Math.Abs(rotXDelta), aServoSpeedMax);
					mOldRotX = mRotX;
					
					mRotX += rotXDelta*deltaSign;
					if (mRotX<-45.0f)
						mRotX = -45.0f;
					mTransformHead.localRotation = Quaternion.Euler(mRotX, 0, 0);
					mHeadKnockback *= 0.95f;
					
					// audio
					float motorIntensity = System.Math.Max(System.Math.Abs(mOldRotX-mRotX), System.Math.Abs(mOldRotY-mRotY))/(aServoSpeedMax*2.0f);
					mMotorPitchShift = motorIntensity*0.25f-0.25f;
					if (motorIntensity>0.1f)
					{
						mMotorVolume = LAUX.RemapLimit(motorIntensity, 0.1f, 0.13f, 0.0f, 1.0f);
					}
					else
					{
						mMotorVolume = 0.0f;
					}
					
					// fire head shot
					if (mShotEnergy>=1.0f && mShotCount>0)
					{
						bool fireShot = false;
						RaycastHit hit0;
						// Both rays run along the head's -z for up to 6 units. The shot fires only
						// if the 1024 mask is hit, and the 512 mask is either missed or hit
						// farther away.
						if (Physics.Raycast(mTransformHead.position, mTransformHead.rotation*new Vector3(0.0f, 0.0f, -1.0f), out hit0, 6.0f, 1024))
						{
							RaycastHit hit1;
							if (Physics.Raycast(mTransformHead.position, mTransformHead.rotation*new Vector3(0.0f, 0.0f, -1.0f), out hit1, 6.0f, 512))
							{
								if (hit1.distance>hit0.distance)
								{
									fireShot = true;
								}
							}
							else
							{
								fireShot = true;
							}
						}
						
						if (fireShot)
						{
							// The projectile spawns just ahead of the head. SetDirection negates
							// the vector it receives, so passing +z makes the projectile travel
							// along -z, matching the ray.
							GameObject newObject = Instantiate(mPlasmaProjectileObj, mTransformHead.position+mTransformHead.rotation*new Vector3(0.0f, 0.05f, -0.6f), Quaternion.identity) as GameObject;
							newObject.SetActive(true);
							PlasmaProjectile plasmaProjectile = newObject.GetComponent("PlasmaProjectile") as PlasmaProjectile;
							plasmaProjectile.SetDirection(mTransformHead.rotation*new Vector3(0.0f, 0.0f, 1.0f));
							// Each shot zeroes volley energy, so with default rates a refill comes
							// only after the three shots are spent and 2 s have passed.
							mShotEnergy = 0.0f;
							--mShotCount;
							mVolleyEnergy = 0.0f;
							mHeadKnockback = 0.1f;
							
							// The sign of a noise value seeded from milliseconds picks one of the
							// two fire sounds.
							if (mNoise.RandomNumber((int)(Time.time*1000.0f))>0.0f)
							{
								mAudioPool.Play(mCLIPID_plasmaGun1, mPos);
							}
							else
							{
								mAudioPool.Play(mCLIPID_plasmaGun2, mPos);
							}
						}
					}
					else
					{
						// This is unclamped while waiting, including when mShotCount is 0; only
						// the inactive branch caps it at 1.
						mShotEnergy += aShotRegen*Time.fixedDeltaTime;
					}
					
					mVolleyEnergy = System.Math.Min(mVolleyEnergy+aVolleyRegen*Time.fixedDeltaTime, 1.0f);
					if (mVolleyEnergy>=1.0f)
					{
						mShotCount = aVolleyCount;
					}
					
					// Moves the head back by the knockback minus 0.05 along its rotated z.
					mTransformHead.localPosition = mHeadOrigPos+mTransformHead.localRotation*new Vector3(0.0f, 0.0f, mHeadKnockback-0.05f);
					
					// play gunservo sound	
					mCLIPID_servoMotor1.clipPlayID = mAudioPool.Play(mCLIPID_servoMotor1, mMotorVolume, mMotorPitchShift, mPos);
				}
				else
				{
					// charge while inactive
					mShotEnergy = System.Math.Min(mShotEnergy+aShotRegen*Time.fixedDeltaTime, 1.0f); // charge one head shot
					mVolleyEnergy = System.Math.Min(mVolleyEnergy+aVolleyRegen*Time.fixedDeltaTime, 1.0f); // charge one volley
					
					// stop gunservo sound
					mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
				}
			}
		}
		else
		{
		// stop gunservo sound
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		Color finalEmitCol;
		
		if (aHasEnergy)
		{
			if (aScanner==null || !aScanner.IsScanSuccessful())
			{
				// The glow ranges from 0.05 to 0.07 times the energy color when both energies are
				// full; it is black when the turret is idle or the scan succeeded.
				float emitFactor = mShotEnergy*mVolleyEnergy*0.02f+0.05f;
				finalEmitCol = new Color(mEnergyColor.r*emitFactor, mEnergyColor.g*emitFactor, mEnergyColor.b*emitFactor);
			}
			else
			{
				finalEmitCol = Color.black;
			}
		}
		else
		{
			finalEmitCol = Color.black;
		}
		
		mGlowMat.SetColor("_Tint", finalEmitCol);
	}
}
