/*
 * Forwards hits to a WallSpot, fetched from this object when unassigned; without one, the hit is
 * dropped.
 */
using UnityEngine;

public class WallTargetable : Targetable
{
    public WallSpot wallSpot;

    public override void TakeHit()
    {
        if (!wallSpot) {
            wallSpot = GetComponent<WallSpot>();
        }
        if (wallSpot) {
            wallSpot.TakeHit();
        }
    }
}
