using UnityEngine;

//Classe de base pour les états de l'ennemi
public abstract class EnemyState : ScriptableObject
{
    /// <summary>
    /// State assets may be shared, so keep per-enemy data in edi, not fields.
    /// </summary>
    public abstract void EnterState(EnemyController controller, EnemyDynamicInformations edi);
    public abstract void UpdateState(EnemyController controller, EnemyDynamicInformations edi);
    public abstract void ExitState(EnemyController controller, EnemyDynamicInformations edi);
}
