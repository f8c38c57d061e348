/*
 * Marks the object's position with a small yellow editor gizmo sphere.
 */
using UnityEngine;

public class GizmoCircle : MonoBehaviour {

    void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere( transform.position, 0.2f );
    }
} // GizmoCircle;
