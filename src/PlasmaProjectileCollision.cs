using UnityEngine;

/// <summary>
/// Destroys the projectile on its first collision-stay step against anything. Only a hit on the
/// ship layer damages the ship.
/// </summary>
public class PlasmaProjectileCollision : MonoBehaviour {

	// our internal variables
	private ShipControl mShipControlScript;
	private PlasmaProjectile mPlasmaProjectileScript;
	private GameControl mGameControlScript;
    private LAudioPool mAudioPool;
    private LAudioPool.sClipID mCLIPID_plasmaExplo = new LAudioPool.sClipID();

	// Use this for initialization
	public void Start () {
		// get the scripts we need
		mShipControlScript = GameObject.Find("GameControl").gameObject.GetComponent("ShipControl") as ShipControl;
		mPlasmaProjectileScript = gameObject.GetComponent("PlasmaProjectile") as PlasmaProjectile;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_plasmaExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_plasmaExplo");
	}
	
	// check collision trigger stay event
	public void OnCollisionStay(Collision trigger)
	{
		// if it is the ship collider
		if (trigger.gameObject.layer == (int)LDefine.eLayer.kShip)
		{
			mShipControlScript.PlasmaProjectileCollision(mPlasmaProjectileScript.GetDirection(),
				mPlasmaProjectileScript.GetDamageValue());
		}
		
		// destroy the projectile
		Destroy(gameObject);
	
		// create explosion effect
		Instantiate(mGameControlScript.aPlasmaProjectilePT.transform, trigger.contacts[0].point, Quaternion.identity);
		// Effect and sound still play at the first contact point here, because Destroy only takes
		// effect at the end of the frame.
		mAudioPool.Play(mCLIPID_plasmaExplo, trigger.contacts[0].point);
	}
}
