using UnityEngine;

/// <summary>
/// A free place for a wall; built, it becomes a target for attacking enemies as a tower spot does.
/// </summary>
public class WallSpot : MonoBehaviour
{
    [Header("References")]
    public SelectableDisplay selectableDisplay;

    [Header("Prefabs")]
    public GameObject wallPrefab;

    [Header("Selection")]
    public GameObject selectionMark;

    PlayerWall wall;

    public void Select()
    {
        selectableDisplay.Show(this);
        selectionMark.SetActive(true);
    }

    public void Deselect()
    {
        selectionMark.SetActive(false);
    }

    public void BuildWall()
    {
        wall = Instantiate(wallPrefab, transform.position, transform.rotation).GetComponent<PlayerWall>();
        wall.wallSpot = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The wall loses a level, or at level 0 is destroyed and the spot is free again.
    /// </summary>
    public void TakeHit()
    {
        if (!wall)
        {
            return;
        }

        if (wall.currentLevel > 0)
        {
            wall.currentLevel--;
            return;
        }

        selectableDisplay.Hide(wall);
        Destroy(wall.gameObject);
        wall = null;
        gameObject.SetActive(true);
    }
}
