/*
 * Empty component; adding it makes Unity also require a HingeJoint on the object.
 */
using UnityEngine;

[RequireComponent(typeof(HingeJoint))]
[AddComponentMenu("- Enigma -/Physics/HingeJointViewer")]
public class HingeJointViewer : MonoBehaviour
{
}
