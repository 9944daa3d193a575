/*
 * Declares three option sets: endpoint handling, orientation source, and whether traversal
 * repeats.
 */
using UnityEngine;



[AddComponentMenu("- Enigma -/uncategorized/SplineInterpolator")]

public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}

public enum eOrientationMode
{
	NODE,
	TANGENT
}

public enum eWrapMode
{
	ONCE,
	LOOP
}
