/*
 * Moves a heavy shot from its start point toward its target over the inherited duration. It then
 * damages that single target, plays an explosion and hands itself back to its tower. The explosion
 * object and its audio source are created or fetched on the first explosion and reused after that.
 */
using UnityEngine;

public class PlayerHeavyAmmo : PlayerAmmo
{
    public GameObject explosionPrefab;
    private GameObject explosionInstance;

    private AudioSource audioSource;

    // Update is called once per frame
    private void Update()
    {
        // Progress grows by deltaTime/duration each frame. With a duration of 0.5 at 60 fps it
        // rises by about 0.033 per frame and passes 1 after about 30 frames.
        f += Time.deltaTime / duration;

        if (f > 1.0f)
        {
            // Ammo lifespan ended
            if (target)
            {
                lastKnownPos = target.transform.position;
                target.TakeDamage(damage);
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
