// Stand-in for the spline package's SplineInterpolator: the game only switches it off; it moves nothing here.
using UnityEngine;

public class SplineInterpolator : MonoBehaviour
{
}
