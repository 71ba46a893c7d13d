/*
 * Forwards a selection to the TowerSpot, fetching it from the same object when none is assigned.
 */
using UnityEngine;

public class FreeTowerSpotSelectable : Selectable
{
    public TowerSpot freeTowerSpot;

    public override void Select()
    {
        if (!freeTowerSpot)
        {
            freeTowerSpot = GetComponent<TowerSpot>();
        }

        if (freeTowerSpot)
        {
            freeTowerSpot.Select();
        }
    }
}
