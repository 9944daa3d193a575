/*
 * Turns this object so a chosen local axis points at a target found by name. A routine, advanced
 * once per Update, offsets the target from this object, flattens that offset onto a plane chosen
 * by lookAtPlaneNormal, optionally clamps its length to a radius, and looks at the resulting
 * point. The point sits lookAtLimits.distance along the plane normal from this object.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Look at player")]
public class LookAtPlayer : MonoBehaviour
{
	[System.Serializable]
	public class LookAtLimits{
		public float distance = 0f;
		public float radius = 0f;
	}

    private const float checksPerSecond = 10f;

	public enum Axis{ Forward, Up, Right };
	
	#region Editor params
	
	public string Target = "Player Spidy";
	public bool inverted = false;
	public Axis lookAtAxis = Axis.Forward;

	public bool limited = false;
	public Axis lookAtPlaneNormal = Axis.Forward;
	public LookAtLimits lookAtLimits = new LookAtLimits();
	/// <summary>
	/// Cached in Awake so gizmos drawn during play use the same normal as GetNextTarget.
	/// </summary>
	private Vector3 proyectionPlaneNormal;
	
	#endregion
	
	#region Internal vars
	
	public Transform targetTransform;
	private Vector3 targetProjected;
	private IEnumerator updateRoutine;

	public void Awake() {
		proyectionPlaneNormal = GetProyectionPlaneNormal (); //Need this to allow drawing Gizmos without even playing

		if (this.targetTransform == null)
		{
			// Needs an active object named Target when no transform is assigned.
			this.targetTransform = GameObject.Find(Target).transform;
		}
	}
	
	#endregion

	/// <summary>
	/// A null argument keeps the current Target name; among all scene objects with that name the
	/// nearest one is chosen.
	/// </summary>
	public void FindClosetTarget(string target)
	{
		if(target != null) Target = target;
		targetTransform = GameObject.Find(Target).transform;

		// Distances are computed for every scene object before the name filter runs.
		var allGameObjects = from gameObject in FindSceneObjectsOfType(typeof(GameObject)).Cast<GameObject>()
		                     select new { gameObject, distance = Vector3.Distance(gameObject.transform.position, transform.position) };
		
		var selectedGameObjects = from a in allGameObjects
			where a.gameObject.name == Target
				orderby a.distance
				select a.gameObject;

		// First throws when no object has the name.
		var selectedObject = selectedGameObjects.First();
		targetTransform = selectedObject.transform;
	}

	#region Core methods

	public void Start()
    {
        this.updateRoutine = UpdateRoutine();
    }
    
    public void Update()
    {
		// Each call runs one pass of the loop up to the next yield.
		this.updateRoutine.MoveNext();
    }
    
	public IEnumerator UpdateRoutine()
	{
        float waitTime = 1f / checksPerSecond;

        while (true)
        {
			if (this.targetTransform != null)
			{
                this.targetProjected = GetNextTarget();                
                this.LookAt(this.targetProjected);
			}

            yield return new WaitForSeconds(waitTime);
		}
	}

    public void OnDrawGizmosSelected()
    {
        if (this.limited)
        {
            if (Application.isPlaying)
                Gizmos.DrawWireSphere(this.transform.position + lookAtLimits.distance * this.proyectionPlaneNormal, lookAtLimits.radius);
            else
                Gizmos.DrawWireSphere(this.transform.position + lookAtLimits.distance * this.GetProyectionPlaneNormal(), lookAtLimits.radius);
            
            // Ray of length 100 along the axis that should face the target.
            Gizmos.DrawRay(this.transform.position, this.GetDirectionVector() * 100);

			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(targetProjected, 0.5f);
        }
    }

    /// <summary>
    /// transform.LookAt aims local forward at the point; the extra rotation then turns the chosen
    /// axis onto that line.
    /// </summary>
    private void LookAt(Vector3 position)
    {
        this.transform.LookAt(position);

		switch(lookAtAxis)
		{
		case Axis.Forward:
			this.transform.Rotate(new Vector3(inverted ? 180 : 0, 0, 0), Space.Self);
			break;
			
		case Axis.Up:
			// Turning 90 degrees about local X moves local up to where forward pointed; 270 points
			// the opposite side instead.
			this.transform.Rotate(new Vector3(inverted ? 270 : 90, 0, 0), Space.Self);
			break;
			
		case Axis.Right:
			// Turning -90 degrees about local Y moves local right onto the old forward.
			this.transform.Rotate(Vector3.up, (inverted ? 1f : -1f) * 90);
			break;
		}
	}

    private Vector3 GetProyectionPlaneNormal()
    {
		switch(lookAtPlaneNormal)
		{
		case Axis.Forward:
			return Vector3.forward;

		case Axis.Up:
			return Vector3.up;

		case Axis.Right:
			return Vector3.right;

		default:
			return Vector3.zero;
		}
    }

    private Vector3 GetDirectionVector()
    {
		switch(lookAtAxis)
		{
		case Axis.Forward:
			return (inverted ? -1f : 1f) * transform.forward;

		case Axis.Up:
			return (inverted ? -1f : 1f) * transform.up;

		case Axis.Right:
			return (inverted ? -1f : 1f) * transform.right;

		default:
			return Vector3.zero;
		}
    }

	private Vector3 GetNextTarget ()
	{
		// Example: plane Forward, offset (3,4,7) becomes (3,4,0), length 5; limited with radius 2
		// it clamps to (1.2,1.6,0).
		Vector3 newTarget = this.targetTransform.position - this.transform.position;

        switch(lookAtPlaneNormal)
		{
		case Axis.Forward:
                newTarget = new Vector3(newTarget.x, newTarget.y, 0);
			break;

		case Axis.Up:
                newTarget = new Vector3(newTarget.x, 0, newTarget.z);
			break;

		case Axis.Right:
                newTarget = new Vector3(0, newTarget.y, newTarget.z);
			break;
        
        default:
                newTarget = Vector3.zero;
            break;
        }

        // If limited go wherever it would be if restricted
        if (this.limited)
            newTarget = newTarget.normalized * Mathf.Clamp(newTarget.magnitude, 0, lookAtLimits.radius);

		return transform.position + this.lookAtLimits.distance * this.GetProyectionPlaneNormal() + newTarget;
	}
	#endregion
}
