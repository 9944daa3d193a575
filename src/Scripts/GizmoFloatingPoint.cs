/*
 * Unity component with no members beyond the menu entry.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/System/Gizmo/Gizmo floating point (DEPRECATED)")]
public class GizmoFloatingPoint : MonoBehaviour 
{
}
