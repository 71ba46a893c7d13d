/*
 * Tests the game's rules against a GameScene that is stepped frame by frame, using helpers
 * imported from JobTests such as Enemies, Health, Build and ClickOn. Each test builds its own
 * scene, changes state directly where needed (wave counter, resources, tower level) and then
 * checks what the scene shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static JobTests;

/// <summary>
/// The rules that the jobs rest on, where a job test does not reach them.
/// </summary>
public class RuleTests
{
    [Fact]
    public void BothSpawnPointsSendEnemiesOverAFewWaves()
    {
        var s = new GameScene();
        s.Press("Fast");
        // Records the sign of z for each enemy seen far out, so a count of 2 means enemies
        // appeared on both the positive and negative side.
        var sides = new HashSet<int>();
        // Runs at most 2000 frames, and stops earlier once the wave text reads wave 5.
        for (int i = 0; i < 2000 && s.waveText.text != "wave 5"; i++)
        {
            foreach (EnemyController e in Enemies().Where(e => Math.Abs(e.transform.position.z) > 38))
            {
                sides.Add(Math.Sign(e.transform.position.z));
            }
            s.Frame();
        }
        Assert.Equal(2, sides.Count);
    }

    /// <summary>
    /// The largest group of each enemy type seen at a spawn point in the first seconds of a wave.
    /// </summary>
    static Dictionary<string, int> Groups(int wave, float seconds)
    {
        var s = new GameScene();
        // Sets the wave counter one below the wave asked for, before any frame is run.
        s.enemyManager.currentWave = wave - 1;
        var largest = new Dictionary<string, int> { ["bot"] = 0, ["smoker"] = 0, ["giant"] = 0 };
        // At 60 frames a second, 11 seconds gives 660 frames.
        for (int i = 0; i < seconds * 60; i++)
        {
            s.Frame();
            foreach (var group in Enemies().Where(e => Math.Abs(e.transform.position.z) > 39).GroupBy(e => e.enemyTypeID))
            {
                // An enemy type outside the three preset keys would throw here.
                largest[group.Key] = Math.Max(largest[group.Key], group.Count());
            }
        }
        return largest;
    }

    [Fact]
    public void WavesSendNoSmokersBeforeWaveEightAndClampTheSmokerAndGiantGroups()
    {
        // Values come out in insertion order, bot, smoker, giant: wave 7 sends 7 bots and nothing
        // else, while wave 60 reaches 15 bots and 5 each of the other two.
        Assert.Equal(new[] { 7, 0, 0 }, Groups(7, 11).Values);
        Assert.Equal(new[] { 15, 5, 5 }, Groups(60, 12.5f).Values);
    }

    [Fact]
    public void PricesNeedBothResourcesAndOutOfRangeLevelsAreNeitherAffordedNorSpent()
    {
        var s = new GameScene();
        TowerPriceTab tab = s.towerPriceTab;
        PlayerProfile p = s.playerProfile;
        p.batteries = 5;
        Assert.False(tab.CanAfford(TowerType.RapidFire));
        tab.Spend(TowerType.RapidFire);
        p.batteries = 100;
        Assert.False(tab.CanAfford(TowerType.Heavy, 3));
        Assert.False(tab.CanAffordWall(-1));
        tab.Spend(TowerType.ZoneDamage, 3);
        tab.SpendWall(-1);
        // Every failed or out-of-range Spend above left both resources at 100.
        Assert.Equal((100, 100), (p.bolts, p.batteries));
        Assert.Null(tab.GetTowerPrices(TowerType.Heavy, 3));
        Assert.Null(tab.GetWallPrices(-1));
        Assert.True(tab.CanAfford(TowerType.ZoneDamage));
        tab.Spend(TowerType.ZoneDamage);
        // A level-0 ZoneDamage tower takes 70 bolts and 50 batteries, from 100 each.
        Assert.Equal((30, 50), (p.bolts, p.batteries));
    }

    [Fact]
    public void ATowerFiresOnlyWithinRangeAndAHitTakesALevelThenTheTowerAndItsMenu()
    {
        var s = new GameScene();
        TowerSpot spot = s.towerSpots[0];
        Build(s, spot, "RapidFire");
        s.Wait(6.5f);
        // After 6.5 seconds no enemy has lost health, because none came within the tower's range.
        Assert.All(Enemies(), e => Assert.Equal(100, Health(e)));

        PlayerTower tower = Object.FindObjectsOfType<PlayerTower>().Single();
        tower.Upgrade();
        ClickOn(s, tower);
        Targetable target = spot.GetComponent<TowerTargetable>();
        target.TakeHit();
        // The hit undoes the upgrade, bringing the level back to 0, while the menu stays open.
        Assert.Equal(0, tower.currentLevel);
        Assert.True(s.selectableDisplay.mainPanel.activeSelf);
        target.TakeHit();
        // Unity's overloaded bool is false once the tower object has been destroyed.
        Assert.False(tower);
        Assert.False(s.selectableDisplay.mainPanel.activeSelf);
        Assert.True(spot.gameObject.activeSelf);
        // A hit on an empty spot leaves the spot active.
        target.TakeHit();
        Assert.True(spot.gameObject.activeSelf);
    }
}
