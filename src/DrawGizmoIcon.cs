/*
 * Draws a scene-view gizmo icon, whose file name is the assigned object's name, at this object's
 * position.
 */
using UnityEngine;
using System;

[AddComponentMenu("- Enigma -/Utilities/Draw gizmo icon")]
public class DrawGizmoIcon : MonoBehaviour
{
    public UnityEngine.Object gizmo;

    void Start()
    {

    }
    void Update()
    {

    }
    void OnDrawGizmos()
    {
        if(gizmo != null)
            Gizmos.DrawIcon(transform.position, gizmo.name);
    }
}
