/*
 * Declares settings for seeding collectable items, but Start and AddNewItemGroup have empty
 * bodies, so the component adds no behaviour by itself.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Spidy/Item seeder")]
public class SpidyItemSeeder : MonoBehaviour {

	public float minDistanceThreshold = 10.0f;
	public float timeThreshold = 1.0f;

	public bool enableSeeding = false;
	public ItemCollectable itemToSeed = null;
	public bool cleanSeededItems = false;

	private SpidyController spidyController;
	private Vector3 spidyLastPosition;

	GameObject parentItemSeeder;

	void Start () {
	
	}

	public void AddNewItemGroup() {

	}

}
