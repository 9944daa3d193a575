/*
 * Shows a floating "x" label with the multiplier, e.g. "x2", above a collectable item, and zeroes
 * that item's own point value. Start fetches the ItemCollectable sibling. Update builds the label
 * lazily through the shared number factory. OnDestroy gives the label's digits back to the
 * factory, or only unlinks the label when the factory is gone.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Multiplier score item")]
[RequireComponent(typeof(ItemCollectable))]
public class MultiplierScoreItem : MonoBehaviour
{
	public int multiplier = 2;
	public float timeActive = 10.0f;
	
	private ItemCollectable collectableItem;

	private GameObject objNumber;

	// Use this for initialization
	void Start ()
	{
		collectableItem = GetComponent<ItemCollectable>();
		// Zeroed so that collecting this item adds no points of its own.
		collectableItem.numPoints = 0;
	}
	
	
	//	Init per si ho desactivem i ho reactivem despres
	public void OnRestore() {
		collectableItem = GetComponent<ItemCollectable>();
	}
	
	
	void Update ()
	{
		// Runs only while no label exists, so the label is built once and is rebuilt if it is
		// destroyed.
		if(objNumber == null) {
			string number = "x"+multiplier.ToString();
			
			NumberFactory.NumberFormat format = new NumberFactory.NumberFormat();
			format.scale = 1.0f;
			format.characterSet = NumberFactory.CharacterSet.Green;
			format.animationClipName = "GUI_ScreenNumbers_NULL";
			format.alignement = NumberFactory.Alignement.Center;
			
			objNumber = Globals.game.numberFactory.CreateStringObject(number, format);			
			objNumber.transform.position = this.transform.position;
			// Shifts the label 20 units along its own negative z from the item's position.
			objNumber.transform.Translate( new Vector3(0, 0, -20) );

		}
	}
	
	void OnDestroy() {
		if(objNumber) {
			// When the factory is missing, the label is unlinked instead of released and
			// destroyed.
			if(Globals.game.numberFactory != null) {
				Globals.game.numberFactory.releaseDigits(objNumber);
				Destroy(objNumber.gameObject);
			}
			else {	
				// desvinculamos
				Globals.game.UnlinkChilds(objNumber);
			}
		}
	}
	

}
