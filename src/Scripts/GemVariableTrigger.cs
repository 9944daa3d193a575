using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Gem Variable Trigger")]
public class GemVariableTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		if (collider.gameObject.name == "Player Spidy")
		{

        VariableScoreItem variableItem = transform.parent.GetComponent<VariableScoreItem>();
        variableItem.SetDisabled(false);
        
        }
	}
}
