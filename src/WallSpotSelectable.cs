/*
 * Forwards a selection to the WallSpot, fetching it from the same object if unassigned.
 */
using UnityEngine;

public class WallSpotSelectable : Selectable
{
    public WallSpot wall;

    public override void Select()
    {
        if (!wall)
        {
            wall = GetComponent<WallSpot>();
        }

        if (wall)
        {
            wall.Select();
        }
    }
}
