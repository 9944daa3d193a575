using UnityEngine;

// The iTween path helper that path walkers carry beside their iTweenPath; they switch it off and walk the path themselves.
public class ITweenUtility : MonoBehaviour
{
}
