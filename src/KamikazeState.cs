/*
 * Entered when an enemy reaches the destination: shakes the camera, removes one point of player
 * health and kills the enemy, which returns it to the pool and pays its death rewards.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
[CreateAssetMenu(fileName = "Kamikaze State", menuName = "GGJ/Enemies/Kamikaze State")]
public class KamikazeState : EnemyState
{
    public override void EnterState(EnemyController controller, EnemyDynamicInformations edi)
    {
        controller.playerProfile.AddCamShakeTrauma(.3f);
        controller.playerProfile.currentHealth--;
        controller.Die();
    }
    public override void UpdateState(EnemyController controller, EnemyDynamicInformations edi)
    {
        
    }
    public override void ExitState(EnemyController controller, EnemyDynamicInformations edi)
    {
        
    }
}
///////////////////////////////////////////////////////////////////////////////
