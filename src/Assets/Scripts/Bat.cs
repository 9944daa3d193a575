using UnityEngine;
using System.Collections.Generic;
using Behaviours.BatStates;

[AddComponentMenu("- Enigma -/NPC/Characters/Bat")]
public class Bat : NPCBase {

	/// <summary>
	/// container of AI states
	/// </summary>
	public enum State
	{
		Sleep,
		SleepToWakeUp,
		WakeUp,
		WakeUpToSleep,
		PickUpFruit,
		EatFruit,
		EatFruitToSleep,
	}

	/// <summary>
	/// the entity's finite state machine 
	/// </summary>
	internal FiniteStateMachine<Bat> stateMachine = new FiniteStateMachine<Bat>();
	internal Dictionary<State, FSMState<Bat>> states = new Dictionary<Bat.State, FSMState<Bat>>();
	
	/// <summary>
	/// min distance to enter alert mode
	/// </summary>
	public float alertRange;
	
	public float timeEating;

	//we use this boolean to check this spidy doesn't get killed twice
	public bool spidyKilled;

	GameObject fruit;

	public bool fastFruitCaugth = true;


    void Awake()
    {
        OnNPCBaseAwake();
		InitStates();
		stateMachine.Configure(this, states[State.Sleep]);

		// make sure the z axis is 0
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		transform.rotation = Quaternion.identity;

		fruit = null;
    }

    void Update()
    {
        OnNPCBaseUpdate();
		stateMachine.Update();
    }

	/// <summary>
	/// bind and add states to the states container
	/// </summary>
	void InitStates()
	{
		// add states to container
		states.Add(State.Sleep, new SleepState());
		states.Add(State.SleepToWakeUp, new SleepToWakeUpState());
		states.Add(State.WakeUp, new WakeUpState());
		states.Add(State.WakeUpToSleep, new WakeUpToSleepState());
		states.Add(State.PickUpFruit, new PickUpFruitState());
		states.Add(State.EatFruit, new EatFruitState());
		states.Add(State.EatFruitToSleep, new EatFruitToSleepState());
	}

	/// <summary>
	/// set state to the entity
	/// </summary>
	/// <param name="nextState"></param>
	public void ChangeState(State nextState)
	{
		this.stateMachine.ChangeState(this.states[nextState]);
	}

	/// <summary>
	/// look for a fruit
	/// </summary>
	/// <param name="other"></param>
	public void OnTriggerEnter(Collider other)
	{
		Bat bat = base.gameObject.GetComponent<Bat>();
		if (other.gameObject.name == "Prop_SmallFruit01" || other.gameObject.name == "Prop_SmallFruit01(Clone)" || other.gameObject.name == "Player Spidy")
		{
			// the bat doesnt have a fruit already
			if (fruit == null)
			{
				if (bat.stateMachine.GetCurrentStateType() == new SleepState().GetType())
				{
					fruit = other.gameObject;
					bat.ChangeState(Bat.State.PickUpFruit);
				}
				else if (bat.stateMachine.GetCurrentStateType() == new WakeUpState().GetType())
				{
					fruit = other.gameObject;
					if (fruit.gameObject.name == "Player Spidy" || fastFruitCaugth)
					{
						bat.ChangeState(Bat.State.PickUpFruit);
					}
					else
					{
						bat.ChangeState(Bat.State.WakeUpToSleep);
					}
				}
			}
		}
	}

	public GameObject GetFruit()
	{
        return this.fruit;
	}

	public void SetFruit(GameObject newFruit)
	{
		this.fruit = newFruit;
	}
	
    public override void OnRespawn()
    {
        base.OnRespawn();

        if (fruit != null)
        {
            if (fruit.tag == "Player")
            {
                fruit.rigidbody.isKinematic = false;
                fruit.transform.parent = null;
                this.spidyKilled = false;
                GetFruit().GetComponent<SpidyController>().SetCanControl(true);
            }
            else
            {
                Destroy(fruit);
                fruit = null;
            }

            SetFruit(null);
        }

		if (audio != null)
		{
			base.audio.Stop();
		}
		
		ChangeState(Bat.State.Sleep);
    }
}
