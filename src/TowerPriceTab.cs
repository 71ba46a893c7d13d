/*
 * Price tables for each tower type and for walls, indexed by upgrade level. Prices are checked
 * against, and deducted from, the bolts and batteries in the shared PlayerProfile. CanAfford and
 * Spend pick a list by TowerType and delegate to one method per type. Each of those rejects a
 * level outside the list, then compares both resources against that level's entry. The Spend
 * methods repeat the affordability check, so a purchase the player cannot pay for leaves resources
 * untouched.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Tower Price Tab", menuName = "GGJ/Player/Tower Price Tab")]
public class TowerPriceTab : ScriptableObject
{
    [Header("References")]
    public PlayerProfile playerProfile;

    [Header("References")]
    public List<TowerPrices> rapidFireTab;
    public List<TowerPrices> heavyTab;
    public List<TowerPrices> zoneDamageTab;

    [Header("Walls")]
    public List<TowerPrices> wallTab;

    /// <summary>
    /// Any TowerType other than the three listed returns false.
    /// </summary>
    public bool CanAfford(TowerType towerType, int level = 0)
    {
        if (towerType == TowerType.RapidFire)
        {
            return CanAffordRapidFire(level);
        }
        else if (towerType == TowerType.Heavy)
        {
            return CanAffordHeavy(level);
        }
        else if (towerType == TowerType.ZoneDamage)
        {
            return CanAffordZoneDamage(level);
        }

        return false;
    }

    /// <summary>
    /// Walls are priced separately from towers and have no TowerType dispatch.
    /// </summary>
    public bool CanAffordWall(int level = 0)
    {
        if (level < 0) return false;
        if (level >= wallTab.Count) return false;

        // Both resources must cover the cost. With 100 bolts and 50 batteries, a price of 40 bolts
        // and 60 batteries is refused.
        if ((playerProfile.bolts >= wallTab[level].bolts)
                && (playerProfile.batteries >= wallTab[level].batteries))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Negative levels are rejected along with levels past the list's end, so an empty list refuses
    /// every level.
    /// </summary>
    public bool CanAffordRapidFire(int level = 0)
    {
        if (level < 0) return false;
        if (level >= rapidFireTab.Count) return false;

        if ((playerProfile.bolts >= rapidFireTab[level].bolts)
                && (playerProfile.batteries >= rapidFireTab[level].batteries))
        {
            return true;
        }

        return false;
    }

    public bool CanAffordHeavy(int level = 0)
    {
        if (level < 0) return false;
        if (level >= heavyTab.Count) return false;

        if ((playerProfile.bolts >= heavyTab[level].bolts)
                && (playerProfile.batteries >= heavyTab[level].batteries))
        {
            return true;
        }

        return false;
    }

    public bool CanAffordZoneDamage(int level = 0)
    {
        if (level < 0) return false;
        if (level >= zoneDamageTab.Count) return false;

        if ((playerProfile.bolts >= zoneDamageTab[level].bolts)
                && (playerProfile.batteries >= zoneDamageTab[level].batteries))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Unlisted tower types, out-of-range levels and unaffordable prices all leave the profile
    /// unchanged and send no signal to the caller.
    /// </summary>
    public void Spend(TowerType towerType, int level = 0)
    {
        if (towerType == TowerType.RapidFire)
        {
            SpendRapidFire(level);
        }
        else if (towerType == TowerType.Heavy)
        {
            SpendHeavyFire(level);
        }
        else if (towerType == TowerType.ZoneDamage)
        {
            SpendZoneDamage(level);
        }
    }

    public void SpendWall(int level = 0)
    {
        if (level < 0) return;
        if (level >= wallTab.Count) return;

        // Buying at 40 bolts and 30 batteries with 100 bolts and 50 batteries leaves 60 and 20.
        if ((playerProfile.bolts >= wallTab[level].bolts)
                && (playerProfile.batteries >= wallTab[level].batteries))
        {
            playerProfile.bolts -= wallTab[level].bolts;
            playerProfile.batteries -= wallTab[level].batteries;

            // Floors each resource at zero after the deduction.
            if (playerProfile.bolts < 0)
            {
                playerProfile.bolts = 0;
            }

            if (playerProfile.batteries < 0)
            {
                playerProfile.batteries = 0;
            }
        }
    }

    public void SpendRapidFire(int level = 0)
    {
        if (level < 0) return;
        if (level >= rapidFireTab.Count) return;

        if ((playerProfile.bolts >= rapidFireTab[level].bolts)
                && (playerProfile.batteries >= rapidFireTab[level].batteries))
        {
            playerProfile.bolts -= rapidFireTab[level].bolts;
            playerProfile.batteries -= rapidFireTab[level].batteries;

            if (playerProfile.bolts < 0)
            {
                playerProfile.bolts = 0;
            }

            if (playerProfile.batteries < 0)
            {
                playerProfile.batteries = 0;
            }
        }
    }

    public void SpendHeavyFire(int level = 0)
    {
        if (level < 0) return;
        if (level >= heavyTab.Count) return;

        if ((playerProfile.bolts >= heavyTab[level].bolts)
                && (playerProfile.batteries >= heavyTab[level].batteries))
        {
            playerProfile.bolts -= heavyTab[level].bolts;
            playerProfile.batteries -= heavyTab[level].batteries;

            if (playerProfile.bolts < 0)
            {
                playerProfile.bolts = 0;
            }

            if (playerProfile.batteries < 0)
            {
                playerProfile.batteries = 0;
            }
        }
    }

    public void SpendZoneDamage(int level = 0)
    {
        if (level < 0) return;
        if (level >= zoneDamageTab.Count) return;

        if ((playerProfile.bolts >= zoneDamageTab[level].bolts)
                && (playerProfile.batteries >= zoneDamageTab[level].batteries))
        {
            playerProfile.bolts -= zoneDamageTab[level].bolts;
            playerProfile.batteries -= zoneDamageTab[level].batteries;

            if (playerProfile.bolts < 0)
            {
                playerProfile.bolts = 0;
            }

            if (playerProfile.batteries < 0)
            {
                playerProfile.batteries = 0;
            }
        }
    }

    /// <summary>
    /// Accepts only levels 0 to 2. It returns null outside that range or for an unlisted tower
    /// type; within range it indexes the chosen list directly.
    /// </summary>
    public TowerPrices GetTowerPrices(TowerType towerType, int level = 0)
    {
        if (level < 0) return null;
        if (level >= 3) return null;

        if (towerType == TowerType.RapidFire)
        {
            return rapidFireTab[level];
        }
        else if (towerType == TowerType.Heavy)
        {
            return heavyTab[level];
        }
        else if (towerType == TowerType.ZoneDamage)
        {
            return zoneDamageTab[level];
        }

        return null;
    }

    /// <summary>
    /// Follows the same range rule as GetTowerPrices: levels 0 to 2 are accepted, and anything else
    /// returns null.
    /// </summary>
    public TowerPrices GetWallPrices(int level)
    {
        if (level < 0) return null;
        if (level >= 3) return null;

        return wallTab[level];
    }
}

/// <summary>
/// One level's cost in bolts and batteries, with an icon and firing stats stored alongside it.
/// </summary>
[System.Serializable]
public class TowerPrices
{
    [Header("Cost of Production")]
    public int bolts;
    public int batteries;

    [Header("Icon")]
    public Sprite icon;

    [Header("Fire Specs")]
    public int damage;
    public float firePeriod;
    public float fireSpeed = 20.0f;
    /// <summary>
    /// Stored as a squared distance, so the default of 20 × 20 = 400 stands for a range of 20 units
    /// and can be compared directly against squared distances.
    /// </summary>
    public float sqrRange = 20.0f * 20.0f;
}
