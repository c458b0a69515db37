/*
 * Runs a spore that waits aDelay seconds and is then triggered when the ship comes within
 * aTriggerRadius of its start point with a clear line of sight, or at once by a blast through the
 * two-argument CheckRange. Once triggered, FixedUpdate steers the ball toward the ship until its
 * flight timer runs out and then explodes it, pushing the ship harder the closer it is. Update
 * animates the ball and polls the trigger range each frame. After the explosion the ball is
 * destroyed and IsNull reports true.
 */
using UnityEngine;

public class Spore : MonoBehaviour
{
    private const float cMaxFlightTime = 2.5f;

    public float aTriggerRadius = 2.2f;
    public float aExplodeRadius = 2.0f;
    public float aDelay = 0.0f;
    private float mDelay;
    private float mFlightTime;
    bool mTriggered;
    Vector3 mMotionVector;
    private float mSeed;
    private float mSpeedFactor;
    
    Vector3 mOrigPos;
    GameObject mSporeObj;
    Transform mSporeTrs;
    GameControl mGameControlScript;
    ShipControl mShipControlScript;
    LAudioPool mAudioPool;
    LAudioPool.sClipID mCLIPID_sporeStrip = new LAudioPool.sClipID();
    LAudioPool.sClipID mCLIPID_sporeExplo = new LAudioPool.sClipID();

    LNoise mNoise = new LNoise();

	// Use this for initialization
	public void Start () 
	{
        mDelay = aDelay;
        mFlightTime = cMaxFlightTime;
        mTriggered = false;
        mMotionVector = new Vector3(0.0f, 0.0f, 0.0f);
        mSporeTrs = this.transform.Find("SporePlantBall");
        mSporeObj = mSporeTrs.gameObject;
        mSeed = (mSporeTrs.position.x * 76.3f + mSporeTrs.position.y * 45.1f);
        // Seeded from the start position, so each spore keeps its own chase acceleration and
        // tremor phase.
        mSpeedFactor = 0.0018f + mNoise.RandomNumber((int)mSeed) * 0.0002f;
        mOrigPos = this.mSporeTrs.position;
        // Z is set to 0 for the trigger-distance check in the one-argument CheckRange.
        mOrigPos.z = 0.0f;

        mGameControlScript = (GameControl)GameObject.Find("GameControl").GetComponent("GameControl");
        mShipControlScript = (ShipControl)GameObject.Find("GameControl").GetComponent("ShipControl");
        mAudioPool = (LAudioPool)GameObject.Find("AudioControl").GetComponent("LAudioPool");
        mCLIPID_sporeStrip.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_sporeStrip");
        mCLIPID_sporeExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_sporeExplo");
    }

    public void FixedUpdate()
    {
        // Until the start delay runs out the spore neither moves nor explodes, and the
        // one-argument CheckRange ignores the ship.
        if (mDelay > 0.0f)
        {
            mDelay -= Time.fixedDeltaTime;
            return;
        }

        if (mSporeObj != null)
        {
            if (mTriggered)
            {
                Vector3 lSporePos = mSporeTrs.position;
                Vector3 lShipPos = mShipControlScript.GetShipPosition();
                Vector3 lMotionToShip = lShipPos - lSporePos;
                float lRadiusShip = lMotionToShip.magnitude;

                if (mFlightTime <= 0.0f)
                {   //explode effect
                    Instantiate(this.mGameControlScript.aSporeExploPT.transform, lSporePos, Quaternion.identity);
                    this.mAudioPool.Play(this.mCLIPID_sporeExplo, lSporePos);

                    if (lRadiusShip < this.aExplodeRadius)
                    {
                        // The push falls off linearly: a ship 0.5 units away with the default
                        // radius 2.0 gets factor 0.75 and a push of 0.75 times its 0.5-unit
                        // offset.
                        float lFactor = 1.0f - lRadiusShip / this.aExplodeRadius;
                        if (lFactor > 0.0f)
                            mShipControlScript.SporeImpact(lMotionToShip * lFactor, lFactor);
                    }

                    Destroy(mSporeObj);
                    mSporeObj = null;
                }
                else
                {
                    //chasing the ship
                    if (IsTargetInSight(lShipPos))
                    {
                        // Adds mSpeedFactor of acceleration toward the ship each tick; the check
                        // avoids dividing by zero when the ball sits on the ship.
                        if (lMotionToShip.magnitude > 0.0f)
                            mMotionVector += lMotionToShip / lMotionToShip.magnitude * mSpeedFactor;

                    }
                    else
                        mFlightTime = 0.0f;

                    // Losing sight of the ship zeroes the timer, and so does coming within 1.5
                    // units after at least one second of flight. The decrement below then takes it
                    // under zero, so the explosion follows on the next tick.
                    if (lRadiusShip < 1.5f && mFlightTime < 1.5f)
                        mFlightTime = 0.0f;

                    mFlightTime -= Time.fixedDeltaTime; //ticker
                }
            }
            //damping motion vector -> for very fast gas spores
            mMotionVector *= 0.965f;
            // With the 0.965 damping, the steady speed under a constant acceleration a is 0.965a /
            // 0.035, about 27.6a per fixed step. Before triggering the vector stays zero, so the
            // ball doesn't move.
            mSporeTrs.position += mMotionVector;



        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (mSporeObj != null)
        {
            if (mTriggered)
            {
                // Scale grows from about 1 to 1.5 as the timer runs down, with a ±0.2 sine wobble
                // offset by mSeed; the spin turns 720 degrees per second of flight time.
                float lTremor = (1.0f - mFlightTime / cMaxFlightTime) * 0.5f +
                                1.0f + Mathf.Sin(Time.time * 20.0f + mSeed) * 0.2f;
                this.mSporeTrs.localScale = new Vector3(lTremor, lTremor, lTremor);
                this.mSporeTrs.localRotation = Quaternion.Euler(0.0f, 0.0f, mFlightTime * 720.0f);
            }


            CheckRange(mShipControlScript.GetShipPosition());
        }
    }

    private bool IsTargetInSight(Vector3 targetPos)
    {
        Vector3 lSporePos = this.mSporeTrs.position;
        Vector3 lRay = targetPos - lSporePos;
        RaycastHit lRayCastHit;

        // Casts up to 6 units toward the target against layer mask 512 only; a hit no farther away
        // than the target means the view is blocked. A target beyond 6 units with nothing hit
        // still counts as in sight.
        if (Physics.Raycast(lSporePos, lRay, out lRayCastHit, 6.0f, 512))
        {
            if (lRayCastHit.distance <= lRay.magnitude) //if hit before
            {
                return false;
            }
        }

        return true;
    }

    public void CheckRange(Vector3 pos)
    {
        if (mDelay > 0.0f)
            return;

        Vector3 lRay = mOrigPos - pos;
        float lRadius = lRay.magnitude;

        // Measured from the start point, not from the ball's current position; mTriggered makes
        // the strip sound play once.
        if (lRadius <= aTriggerRadius && !mTriggered && IsTargetInSight(pos))
        {
            mTriggered = true;
            this.mAudioPool.Play(mCLIPID_sporeStrip, mOrigPos);
        }
    }

    public void CheckRange(Vector3 pos, float radius)
    {
        if (mSporeTrs != null)
        {
            float lRadius;
            Vector3 lRay = mSporeTrs.position - pos;
            lRadius = lRay.magnitude;

            // Zeroing both timers makes the next FixedUpdate explode the ball at once, wherever
            // the ship is.
            if (lRadius <= radius)
            {
                mTriggered = true;
                mDelay = mFlightTime = 0.0f;
            }
        }



    }

    public Vector3 GetPosition()
    {
        return this.mSporeTrs.position;
    }

    public bool IsNull()
    {
        if (this.mSporeObj == null)
            return true;
        else
            return false;
    }
}
