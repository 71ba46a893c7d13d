/*
 * Default walking state: steers the agent to the manager's destination and switches to the
 * kamikaze state on arrival. For enemies flagged willAttack, it may divert to a nearby targetable
 * through the attack state.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
[CreateAssetMenu(fileName = "Move State", menuName = "GGJ/Enemies/Move State")]
public class MoveState : EnemyState
{
	[Header("Transitions")]
	public AttackPosState attackPosState;
	public KamikazeState kamikazeState;

	public override void EnterState(EnemyController controller, EnemyDynamicInformations edi)
	{
		edi.nav.SetDestination(edi.enemyManager.GetWayPointPos(0));

	}

    public override void UpdateState(EnemyController controller, EnemyDynamicInformations edi)
    {
		// Switch State
		if ((edi.destination - controller.transform.position).sqrMagnitude < 4f) {
			controller.SetState(kamikazeState);
			return;
		}

		if (edi.willAttack) {
			Targetable result = edi.enemyManager.GetNearestTargetable(controller.transform.position);
			if (result && result.gameObject.activeSelf) {
				return;
			}
			// After a failed 90% roll the target stays stored, so later frames return here and
			// never re-roll for that same target.
			if (edi.attackTarget && result == edi.attackTarget)
			{
				return;
			}
			if (result)
			{
		
				// 50 * 50 is compared with a squared distance, so the targetable must be within 50
				// units.
				if ((result.transform.position - controller.transform.position).sqrMagnitude < 50 * 50)
				{
					edi.attackTarget = result;
					if (UnityEngine.Random.Range(0f, 1f) < .9f )
					{
						controller.SetState(attackPosState);
						return;
					}

	
				}
			}
		}

		//Set Destination
		if (edi.framesInState % 1000  == 0 ) {
			edi.nav.SetDestination(edi.enemyManager.GetWayPointPos(0));
		}


	}
	public override void ExitState(EnemyController controller, EnemyDynamicInformations edi)
	{
		edi.nav.SetDestination(controller.transform.position);
	}
}
///////////////////////////////////////////////////////////////////////////////
