/*
 * Steers a flying bug by setting its constant force, aiming beside the target while pursuing and
 * heading home while returning, then stopping and going Idle within 5 units.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Characters/WearyFly")]
public class WearyFly : FlyingBugBase {
	
	public float radius = 5;

	public override void UpdatePursuit()
	{
		if (m_swPursuing) 
		{
			// Crossing the target direction with -Z gives a perpendicular in the XY plane, so the
			// bug holds a sideways offset.
			Vector3 orientation = Vector3.Cross((m_Target.transform.position - transform.position).normalized, new Vector3 (0, 0, -1));
			
			Vector3 ideal = m_Target.transform.position + orientation.normalized * radius;  
			
			constantForce.force = ((ideal - transform.position).normalized * speed);
		}

		if( m_swReturning )
		{
			constantForce.force = (m_Initial_Position - transform.position ).normalized * speed;
			
			// Check if the return point has been arrived
			if( ( m_Initial_Position - transform.position ).magnitude < 5.0f )
			{
				m_swReturning = false;
				constantForce.force = new Vector3( 0.0f, 0.0f, 0.0f );
				ChangeState( State.Idle );
			}
		}
	}
}
