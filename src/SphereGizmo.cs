/*
 * Draws a unit wire sphere in the object's local space in the editor, so its transform sets the
 * size: blue normally, yellow when selected.
 */
using UnityEngine;

public class SphereGizmo : MonoBehaviour
{
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.matrix = this.transform.localToWorldMatrix;
        Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.matrix = this.transform.localToWorldMatrix;
        Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
    }
}
