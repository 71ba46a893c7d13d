using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires at the nearest enemy in range; damage, period, speed and range follow the price table
/// entry of the current level.
/// </summary>
public class PlayerTower : MonoBehaviour
{
    [Header("References")]
    public TowerPriceTab towerPriceTab;
    public GameObject ammoPrefab;

    [Header("Tower")]
    public TowerType towerType;
    public int currentLevel;

    [HideInInspector]
    public TowerSpot freeTowerSpot;

    [Header("Selection")]
    public GameObject selectionMark;

    // Ammo that landed is kept here and fired again instead of instantiating a new one.
    Stack<PlayerAmmo> ammoPool = new Stack<PlayerAmmo>();
    float timeSinceShot;

    void Update()
    {
        TowerPrices tp = towerPriceTab.GetTowerPrices(towerType, currentLevel);

        // The wait keeps counting while no enemy is in range, so the first one in range is shot at
        // once.
        timeSinceShot += Time.deltaTime;
        if (timeSinceShot < tp.firePeriod)
        {
            return;
        }

        EnemyController target = freeTowerSpot.enemyManager.GetClosestEnemyController(transform.position);
        if (!target)
        {
            return;
        }

        float sqrDist = (target.transform.position - transform.position).sqrMagnitude;
        if (sqrDist > tp.sqrRange)
        {
            return;
        }

        timeSinceShot = 0;

        PlayerAmmo ammo = ammoPool.Count > 0 ? ammoPool.Pop() : Instantiate(ammoPrefab, transform.position, transform.rotation).GetComponent<PlayerAmmo>();
        ammo.tower = this;
        ammo.target = target;
        ammo.startPos = transform.position;
        ammo.lastKnownPos = target.transform.position;
        ammo.f = 0;
        ammo.duration = Mathf.Sqrt(sqrDist) / tp.fireSpeed;
        ammo.damage = tp.damage;
        ammo.transform.position = transform.position;
        ammo.gameObject.SetActive(true);
    }

    public void TakeBackAmmo(PlayerAmmo ammo)
    {
        ammo.gameObject.SetActive(false);
        ammoPool.Push(ammo);
    }

    public void Select()
    {
        freeTowerSpot.selectableDisplay.Show(this);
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
