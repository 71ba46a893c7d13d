/*
 * Holds one projectile's data: the firing tower, the enemy it follows, trajectory positions and
 * timing values, and its damage.
 */
using UnityEngine;

public class PlayerAmmo : MonoBehaviour
{
    [Header("References")]
    public PlayerTower tower;

    [Header("Trajectory")]
    public EnemyController target;
    public Vector3 startPos;
    public Vector3 lastKnownPos;
    public float f;
    public float duration;

    [Header("Impact")]
    public float damage;
}
