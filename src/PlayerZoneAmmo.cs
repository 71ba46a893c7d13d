/*
 * Flies an area shot toward its target and, on arrival, damages every enemy within radius of the
 * target's last position. It then plays a reused explosion and returns itself to its tower.
 * Progress f runs from 0 to 1 over the inherited duration while the position lerps from the start
 * point to the target's current position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerZoneAmmo : PlayerAmmo
{
    [Header("Radius")]
    public float radius = 10.0f;

    public GameObject explosionPrefab;
    private GameObject explosionInstance;

    private AudioSource audioSource;

    // Update is called once per frame
    private void Update()
    {
        f += Time.deltaTime / duration;

        if (f > 1.0f)
        {
            // Ammo lifespan ended
            if (target)
            {
                lastKnownPos = target.transform.position;

                // Enemies are found through the tower's spot and its enemy manager, around the
                // target's final position.
                List<EnemyController> enemies = tower.freeTowerSpot.enemyManager.GetEnemiesWithinRange(lastKnownPos, radius);
                int max = enemies.Count;

                for (int i = 0; i < max; i++)
                {
                    enemies[i].TakeDamage(damage);
                }
            }
            Explode();
            tower.TakeBackAmmo(this);
            return;
        }

        if (target)
        {
            lastKnownPos = target.transform.position;
            transform.position = Vector3.Lerp(startPos, lastKnownPos, f);
            if (!target.isActive)
            {
                // target got destroyed when ammo is in flight
                // free the target reference so our ammo will idle
                target = null;
            }
        }
        else
        {
            transform.position = Vector3.Lerp(startPos, lastKnownPos, f);
        }
    }


    private void Explode()
    {
        if (explosionInstance)
        {
            explosionInstance.transform.position = lastKnownPos;
            explosionInstance.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            explosionInstance = Instantiate(explosionPrefab, lastKnownPos, transform.rotation);
            explosionInstance.GetComponent<ParticleSystem>().Play();
        }

        if (audioSource)
        {
            audioSource.Play();
        }
        else
        {
            audioSource = explosionInstance.GetComponent<AudioSource>();
            audioSource.Play();
        }
    }
}
