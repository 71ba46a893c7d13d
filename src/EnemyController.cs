/*
 * Drives one pooled enemy. Init builds fresh per-life data, scales health and attack odds by wave
 * and enters the begin state. The manager then calls UpdateController each frame, and the current
 * state moves on through SetState. Death, through TakeDamage or a state, returns the enemy to the
 * manager's pool, pays rewards into the player profile and plays an explosion. States share data
 * through the EnemyDynamicInformations object, which Init replaces.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
///////////////////////////////////////////////////////////////////////////////////
public class EnemyController : MonoBehaviour
{
    // INSPECTOR
    [Header("References")]
    public PlayerProfile playerProfile;

    [Header("Attack Positions")] [Range(0f, 1f)]
    public float attackProbability;

    [Header("States")] 
    public EnemyState beginState;
    [Header("General Informations")]
    [HideInInspector]
    public bool isActive = true;
    public float maxHealth = 100;
    public float speed = 2f;
    public string enemyTypeID;
    // GLOBAL VARIABLES
    EnemyState currentState;
    EnemyDynamicInformations edi;
    ///////////////////////////////////////////////////////////////////////////////
    [Header("Death")]
    [Range(0, 1)]
    public float deathCamShake = .1f;
    public int deathBolts = 5;
    public int deathBatteries = 5;
    public GameObject explosionPrefab;

    /// <summary>
    /// One explosion per controller is kept across pooled lives: the first death instantiates it,
    /// and later deaths move and replay it.
    /// </summary>
    GameObject explosionInstance;
    ///////////////////////////////////////////////////////////////////////////////
    // LIFETIME
    public void Init(EnemyManager em) {

        edi = new EnemyDynamicInformations();

        // Controller Stuff
        this.currentState = beginState;

        // Dynamic Stuff
        edi.currentHealth = maxHealth;
        // Health scaling starts at wave 6; for example, wave 9 gives factor 3, so an enemy with a
        // maxHealth of 100 spawns with 300.
        if (em.currentWave > 5f) {
            float factor = em.currentWave / 3f;
            if (factor < 1) {
                factor = 1;
            }
            edi.currentHealth *= factor;
        }

        edi.enemyManager = em;
        edi.destination = em.destination.position;
        edi.nav = GetComponent<NavMeshAgent>();

        // Start State
        currentState.EnterState(this, edi);

        // The begin state was entered before willAttack and the agent speed are set here, so its
        // EnterState sees willAttack still false.
        float attackProba = attackProbability;
        // For example, an attackProbability of 0.1 at wave 5 becomes 0.3, then 1.5, clamped to
        // 0.8; at wave 10 only the x5 applies, giving 0.5; at wave 12 it stays 0.1.
        if (em.currentWave < 10) {
            attackProba *= 3f;
        }

        if (em.currentWave % 5 == 0) {
            attackProba *= 5f;
        }

        attackProba = Mathf.Clamp(attackProba, 0f, 0.8f);
        edi.willAttack = UnityEngine.Random.Range(0f, 1f) < attackProba;

        edi.nav.speed = speed;

        // Only attackers get speed boosts; from wave 11 a second 70% roll can override the first,
        // reaching triple speed after wave 15.
        if ( edi.willAttack && UnityEngine.Random.Range(0, 100) < 30) {
            edi.nav.speed = speed * 2f;
        }

        if (edi.willAttack && em.currentWave> 10) {
            if (UnityEngine.Random.Range(0, 100) < 70) {
                edi.nav.speed = speed * 2f;

                if (em.currentWave > 15) {
                    edi.nav.speed = speed * 3f;
                }
            }
        }

        isActive = true;

    }
    /// <summary>
    /// Counters advance before the state runs, so a state's first regular update sees framesInState
    /// of 1.
    /// </summary>
    public void UpdateController(float deltaTime) {

        // Update Info
        edi.timeInState += deltaTime;
        edi.timeSinceSpawn += deltaTime;
        edi.framesInState += 1;

        // Check Transitions
        currentState.UpdateState(this, edi);

    }
    /// <summary>
    /// Exit runs on the old state before the counters reset; with immediateUpdate the new state
    /// updates at once with framesInState 0 and may call SetState again itself.
    /// </summary>
    public void SetState(EnemyState state, bool immediateUpdate = true) {

        // Exit Last State
        currentState.ExitState(this, edi);

        // Reset Info
        edi.timeInState = 0f;
        edi.framesInState = 0;

        // Enter New State
        currentState = state;
        currentState.EnterState(this, edi);

        // Check Transitions
        if (immediateUpdate) {
            currentState.UpdateState(this, edi);
        }
    }
    ///////////////////////////////////////////////////////////////////////////////
    // INTERACTION METHODS
    public void TakeDamage(float value)
    {

        // Inactive enemies ignore damage, so a hit after death cannot run Die and pay rewards a
        // second time.
        if (!isActive)
            return;

        edi.currentHealth -= value;
        // A hit leaving exactly 0 health kills too.
        if (edi.currentHealth <= 0)
        {
            Die();
        }
    }
    public void Die()
    {
        isActive = false;
        edi.enemyManager.TakeBack(this);

        playerProfile.AddCamShakeTrauma(deathCamShake );

        playerProfile.bolts += deathBolts;

        playerProfile.batteries += deathBatteries;

        if (explosionInstance)
        {
            explosionInstance.transform.position = transform.position;
            explosionInstance.SetActive(true);
            explosionInstance.GetComponent<ParticleSystem>().Play();
            explosionInstance.GetComponent<AudioSource>().Play();
        }
        else
        {
            explosionInstance = Instantiate(explosionPrefab, transform.position,
                transform.rotation);
        }


    }
}
///////////////////////////////////////////////////////////////////////////////
[Serializable]
public class EnemyDynamicInformations
{
    // Dynamic Informations
    [Header("References")]
    public EnemyManager enemyManager;

    [Header("General Informations")]
    public float timeInState;
    public float timeSinceSpawn;
    public int framesInState;

    [Header("Health")]
    public float currentHealth;

    [Header("Movement")]
    public NavMeshAgent nav;
    public int currentWayPointIdx;
    /// <summary>
    /// Copied from the manager's destination at Init; MoveState measures arrival against it.
    /// </summary>
    public Vector3 destination;

    [Header("Attack Positions")]
    public bool willAttack;
    /// <summary>
    /// Set by MoveState when it picks a target and cleared by AttackPosState after the hit.
    /// </summary>
    public Targetable attackTarget;
}
///////////////////////////////////////////////////////////////////////////////
