using UnityEngine;

/// <summary>
/// A free place for a tower. Building deactivates this object, which makes it a target for
/// attacking enemies; losing the tower frees the spot again.
/// </summary>
public class TowerSpot : MonoBehaviour
{
    [Header("References")]
    public EnemyManager enemyManager;
    public SelectableDisplay selectableDisplay;

    [Header("Prefabs")]
    public GameObject rapidFireTowerPrefab;
    public GameObject heavyTowerPrefab;
    public GameObject zoneDamageTowerPrefab;

    [Header("Selection")]
    public GameObject selectionMark;

    PlayerTower tower;

    public void Select()
    {
        // Show deselects the previous target first, so the mark is lit after it.
        selectableDisplay.Show(this);
        selectionMark.SetActive(true);
    }

    public void Deselect()
    {
        selectionMark.SetActive(false);
    }

    public void BuildRapidFireTower()
    {
        Build(rapidFireTowerPrefab);
    }

    public void BuildHeavyTower()
    {
        Build(heavyTowerPrefab);
    }

    public void BuildZoneDamageTower()
    {
        Build(zoneDamageTowerPrefab);
    }

    void Build(GameObject prefab)
    {
        tower = Instantiate(prefab, transform.position, transform.rotation).GetComponent<PlayerTower>();
        tower.freeTowerSpot = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The tower loses a level, or at level 0 is destroyed and the spot is free again. A spot that
    /// already lost its tower to another attacker takes nothing.
    /// </summary>
    public void TakeHit()
    {
        if (!tower)
        {
            return;
        }

        if (tower.currentLevel > 0)
        {
            tower.currentLevel--;
            return;
        }

        selectableDisplay.Hide(tower);
        Destroy(tower.gameObject);
        tower = null;
        gameObject.SetActive(true);
    }
}
