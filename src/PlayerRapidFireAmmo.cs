using UnityEngine;

public class PlayerRapidFireAmmo : PlayerAmmo
{
    // Update is called once per frame
    private void Update()
    {
        // Progress runs from 0 to 1 over duration seconds.
        f += Time.deltaTime / duration;

        if (f > 1.0f)
        {
            // Ammo lifespan ended
            if (target)
            {
                // Single-target hit with no effect; damage is only dealt if the target is still
                // tracked on arrival.
                target.TakeDamage(damage);
            }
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
}
