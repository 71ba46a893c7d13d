/*
 * Forwards hits to a TowerSpot, fetched from this object when unassigned; without one, the hit is
 * dropped.
 */
using UnityEngine;

public class TowerTargetable : Targetable
{
    public TowerSpot towerSpot;

    public override void TakeHit()
    {
        if (!towerSpot) {
            towerSpot = GetComponent<TowerSpot>();
        }
        if (towerSpot) {
            towerSpot.TakeHit();
        }
    }
}
