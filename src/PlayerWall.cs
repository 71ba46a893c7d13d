/*
 * Holds a built wall's level, raised by Upgrade and lowered by WallSpot hits; Select opens its
 * spot's menu before lighting the mark.
 */
using UnityEngine;

public class PlayerWall : MonoBehaviour
{
    [Header("Wall")]
    public int currentLevel;

    [HideInInspector]
    public WallSpot wallSpot;

    [Header("Selection")]
    public GameObject selectionMark;

    public void Select()
    {
        wallSpot.selectableDisplay.Show(this);
        selectionMark.SetActive(true);
    }

    public void Deselect()
    {
        selectionMark.SetActive(false);
    }

    public void Upgrade()
    {
        currentLevel++;
    }
}
