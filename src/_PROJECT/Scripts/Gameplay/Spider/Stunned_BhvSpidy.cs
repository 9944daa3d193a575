/*
 * Stun and respawn state. Entry marks the spider as respawning, moves it to the dead layer, cuts
 * its web and swaps in the respawn material. After timeStunned seconds it returns to the ground
 * state, restores the normal layer and triggers respawn, or death when no life points remain.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class Stunned_BhvSpidy : FSMState<SpidyController> {
	float timeElapsed = 0.0f;
	public float timeStunned = 0.5f;

	public void Enter(SpidyController spidy) {
		// Re-entering from the same state type, or while already respawning, skips the setup so
		// the materials are not swapped twice.
		if(spidy.stateMachine.GetPreviousStateType() == spidy.stateMachine.GetCurrentStateType()) {
			return;
		}

		if (spidy.GetRespawning ())
			return;
		
		spidy.SetRespawning (true);
		spidy.gameObject.layer = Layers.DeadSpidy;
		timeElapsed = 0.0f;
		spidy.webController.SplitThread(-1);
		// The two materials are exchanged rather than overwritten, so the original is kept in
		// materialOnRespawn for restoring later.
		Material tmpMaterial = spidy.m_spidySubobjSkmr.material;
		spidy.m_spidySubobjSkmr.material = spidy.materialOnRespawn;
		spidy.materialOnRespawn = tmpMaterial;
		if(spidy.isUnderWater > 0) {
			PowerUpController pc = spidy.GetComponent<PowerUpController>();
			pc.RestoreCurrentPowerUp();
		}
	}

	public void Execute(SpidyController spidy) {
		timeElapsed += Time.deltaTime;
		if(timeElapsed >= this.timeStunned) {
			spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
			spidy.gameObject.layer = Layers.Spidy;
			spidy.timeWithoutControl = 0;
			spidy.swRestoreRespawnMaterial = true;
			spidy.OnSpidyRespawn();
			if(spidy.CurrentLifePoints <= 0) {
				spidy.OnDeath();
			}
		}
	}

	public void Exit(SpidyController spidy) {
	}

	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
	}
}
