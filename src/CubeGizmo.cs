/*
 * Draws a unit wire cube in the object's local space in the editor, blue normally and yellow when
 * selected.
 */
using UnityEngine;

public class CubeGizmo : MonoBehaviour
{
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube (Vector3.zero, Vector3.one);
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube (Vector3.zero, Vector3.one);
	}
}
