/// <summary>
/// The three kinds of tower; each has its own price table in TowerPriceTab.
/// </summary>
public enum TowerType
{
    RapidFire,
    Heavy,
    ZoneDamage
}
