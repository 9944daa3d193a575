using UnityEngine;

// Hands out the bonus graphics kept under the Game object: one a bonus type, named "BonusItem0" to "BonusItem7".
public class InstancesManager : MonoBehaviour
{
	public GameObject GetBonusItemInstance(int index)
	{
		Transform item = transform.Find("BonusItem" + index);
		return item == null ? null : item.gameObject;
	}
}
