/*
 * Forwards the ship's ongoing collisions with layer 9 objects to ShipControl. Only the first
 * contact is used, with its point and normal flattened to z = 0.
 */
using UnityEngine;



public class ShipCollision : MonoBehaviour
{
	ShipControl mShipControlScript;





  public void Start()
  {
    mShipControlScript = GameObject.Find("GameControl").gameObject.GetComponent("ShipControl") as ShipControl;
  }





	public void OnCollisionStay(Collision trigger)
	{
    ContactPoint contact = trigger.contacts[0];

    if (trigger.gameObject.layer == 9)
      mShipControlScript.RockCollision(new Vector3(contact.point.x, contact.point.y, 0), new Vector3(contact.normal.x, contact.normal.y, 0), trigger.gameObject);
	}
}
