/*
 * Enemy state that sends the agent to its stored attack target and, once close, hits that target
 * and dies, so the enemy is spent in one strike.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Attack Pos State", menuName = "GGJ/Enemies/Attack Pos State")]
public class AttackPosState : EnemyState
{
    [Header("Transitions")]
    public MoveState moveState;
    public override void EnterState(EnemyController controller, EnemyDynamicInformations edi)
    {
        edi.nav.SetDestination(edi.attackTarget.transform.position );
    }
    public override void UpdateState(EnemyController controller, EnemyDynamicInformations edi)
    {
        // The squared distance is compared with 10, so the hit lands within about 3.16 units; for
        // example, being 3 units away gives 9, which triggers it.
        if ((controller.transform.position - edi.attackTarget.transform.position).sqrMagnitude < 10f) {
            edi.attackTarget.TakeHit();
            edi.attackTarget = null;
            controller.Die();
        }
    }
    public override void ExitState(EnemyController controller, EnemyDynamicInformations edi)
    {

    }
}
