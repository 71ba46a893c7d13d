/*
 * Drives a whole game scene through simulated clicks, taps, drags, pinches and waiting, one
 * scenario per test, and checks its texts, the profile's resources and the objects that can be
 * found. Each test builds its own GameScene, moves time on with Wait or Frame, and acts through
 * the helpers: ClickOn projects a component's world position through the scene camera to pixels
 * and clicks there, and Build adds a named button press that must succeed. The engine's time,
 * input and scene are shared static state, so the assembly attribute runs the tests one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's time, input and scene are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, played on the start's scene through the calls its commands make.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The z that WorldToScreenPoint returns is the depth and is not used; only the pixel x and y
    /// reach the click.
    /// </summary>
    internal static void ClickOn(GameScene s, Component c)
    {
        Vector3 p = s.cam.WorldToScreenPoint(c.transform.position);
        s.Click(p.x, p.y);
    }

    internal static void Build(GameScene s, Component spot, string button)
    {
        ClickOn(s, spot);
        Assert.True(s.Press(button));
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so enemies waiting in the pool are not counted.
    /// </summary>
    internal static EnemyController[] Enemies() => Object.FindObjectsOfType<EnemyController>();

    internal static float Health(EnemyController e)
    {
        // Health sits on a private "edi" field, so it is read by reflection; renaming that field
        // breaks this helper.
        var edi = (EnemyDynamicInformations)typeof(EnemyController).GetField("edi", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
        return edi.currentHealth;
    }

    [Fact]
    public void WavesStartAfterThreeSecondsAndFollowOnceTheGroupsAreOut()
    {
        // With the assertions below, the "wave 1" text appears between 2.8 and 3.1 seconds, the
        // first group of three is out and active far from the centre (|z| > 37) at 6.4 seconds,
        // and wave 2 is shown by 14.4 seconds.
        var s = new GameScene();
        s.Wait(2.8f);
        Assert.Equal("", s.waveText.text);
        s.Wait(0.3f);
        Assert.Equal("wave 1", s.waveText.text);
        s.Wait(3.3f);
        EnemyController[] group = Enemies();
        Assert.Equal(3, group.Length);
        Assert.All(group, e => Assert.True(System.Math.Abs(e.transform.position.z) > 37));
        s.Wait(8);
        Assert.Equal("wave 2", s.waveText.text);
    }

    [Fact]
    public void AnEnemyAtTheBaseCostsOneHealthShakesTheCameraAndIsPooledForALaterSpawn()
    {
        var s = new GameScene();
        s.Wait(16);
        // Health starts at 20, so "17" means all three enemies of wave 1 reached the base, one
        // point each.
        Assert.Equal("17", s.healthText.text);
        Assert.True(s.playerProfile.camShakeTrauma > 0);
        // The pool holds the three bots while none is active; after 1.5 more seconds wave 2 reuses
        // them, so the pool count stays 3 instead of rising to 6.
        Assert.Equal(3, s.enemyManager.enemies.Count);
        Assert.Empty(Enemies());
        s.Wait(1.5f);
        Assert.Equal("wave 2", s.waveText.text);
        Assert.Equal(3, Enemies().Length);
        Assert.Equal(3, s.enemyManager.enemies.Count);
    }

    [Fact]
    public void AttackersGoForBuiltWallsAndEachHitCostsALevelOrTheWall()
    {
        var s = new GameScene();
        // There are two wall spots, and each wall is raised to level 1, so the sum of currentLevel
        // + 1 starts at 4; a sum below 4 after 20 seconds means at least one hit landed.
        foreach (WallSpot spot in s.wallSpots)
        {
            Build(s, spot, "Wall");
            s.Frame();
            ClickOn(s, Object.FindObjectsOfType<PlayerWall>().Single(w => w.wallSpot == spot));
            Assert.True(s.Press("UpgradeWall"));
        }
        s.Wait(20);
        PlayerWall[] standing = Object.FindObjectsOfType<PlayerWall>();
        Assert.True(standing.Sum(w => w.currentLevel + 1) < 4);
        // A standing wall hides its spot, so the active spots plus the standing walls should add
        // up to the two spots again.
        Assert.Equal(2 - standing.Length, Object.FindObjectsOfType<WallSpot>().Length);

        s = new GameScene();
        // With nothing to target, the attackers walk on to the base and cost health instead.
        s.enemyManager.targetables = new Targetable[0];
        s.Wait(20);
        Assert.True(s.playerProfile.currentHealth < 20);
    }

    [Fact]
    public void DamageToZeroHealthKillsAndPaysTheKill()
    {
        var s = new GameScene();
        s.Wait(6.5f);
        EnemyController bot = Enemies()[0];
        // Bots start with 100 health, so 60 leaves one alive and the next 40 kills it.
        bot.TakeDamage(60);
        Assert.True(bot.isActive);
        bot.TakeDamage(40);
        Assert.False(bot.isActive);
        s.Frame();
        Assert.Equal(2, Enemies().Length);
        // Both resources start at 100, so "105" means a kill pays 5 bolts and 5 batteries.
        Assert.Equal("105", s.boltsText.text);
        Assert.Equal("105", s.batteriesText.text);
    }

    [Fact]
    public void ClickingOrTappingASpotOpensItsMenuUnlessThePointerIsOverTheUi()
    {
        var s = new GameScene();
        TowerSpot spot = s.towerSpots[0];
        ClickOn(s, spot);
        Assert.True(s.selectableDisplay.freeTowerSpotPanel.activeInHierarchy);
        Assert.True(spot.selectionMark.activeSelf);
        Assert.Equal("40", s.selectableDisplay.rapidFireBtn.GetComponent<TowerBtnDisplayer>().boltsCost.text);
        Assert.True(s.Press("Hide"));
        Assert.False(s.selectableDisplay.mainPanel.activeSelf);
        Assert.False(spot.selectionMark.activeSelf);

        Vector3 p = s.cam.WorldToScreenPoint(s.wallSpots[0].transform.position);
        s.Tap(p.x, p.y);
        Assert.True(s.selectableDisplay.freeWallSpotPanel.activeInHierarchy);
        Assert.Equal("10", s.selectableDisplay.freeWallBtn.GetComponent<TowerBtnDisplayer>().batteriesCost.text);
        s.Press("Hide");

        // With the pointer marked as over the UI, the click on the spot must not open the menu.
        EventSystem.current.pointerOverUI = true;
        ClickOn(s, spot);
        Assert.False(s.selectableDisplay.mainPanel.activeSelf);
    }

    [Fact]
    public void BuildingATowerCostsItsLevelZeroPriceAndNeedsTheResources()
    {
        var s = new GameScene();
        Build(s, s.towerSpots[0], "RapidFire");
        Build(s, s.towerSpots[1], "Heavy");
        // Starting from 100/100, RapidFire costs 40 bolts, so Heavy costs 60 bolts, and the two
        // together cost 60 batteries.
        Assert.Equal((0, 40), (s.playerProfile.bolts, s.playerProfile.batteries));
        ClickOn(s, s.towerSpots[2]);
        Assert.False(s.Press("ZoneDamage"));
        s.playerProfile.bolts = s.playerProfile.batteries = 100;
        s.Frame();
        Assert.True(s.Press("ZoneDamage"));
        // From 100/100, ZoneDamage leaves 30/50, so it costs 70 bolts and 50 batteries; before the
        // resources were reset it could not be afforded.
        Assert.Equal((30, 50), (s.playerProfile.bolts, s.playerProfile.batteries));
        s.Frame();
        Assert.Equal(new[] { TowerType.RapidFire, TowerType.Heavy, TowerType.ZoneDamage }, Object.FindObjectsOfType<PlayerTower>().Select(t => t.towerType));
        // Each built spot stops being found, which leaves only the fourth spot.
        Assert.Equal(new[] { s.towerSpots[3] }, Object.FindObjectsOfType<TowerSpot>());
    }

    [Fact]
    public void UpgradingATowerCostsTheNextLevelsPriceUpToLevelTwo()
    {
        var s = new GameScene();
        Build(s, s.towerSpots[0], "RapidFire");
        s.Frame();
        PlayerTower tower = Object.FindObjectsOfType<PlayerTower>().Single();
        ClickOn(s, tower);
        Assert.Equal("60", s.selectableDisplay.towersUpgradeBtn.GetComponent<TowerBtnDisplayer>().boltsCost.text);
        Assert.True(s.Press("UpgradeTower"));
        // The upgrade to level 1 costs 60 bolts, which is the price shown on the button.
        Assert.Equal((1, 0, 40), (tower.currentLevel, s.playerProfile.bolts, s.playerProfile.batteries));
        s.playerProfile.bolts = s.playerProfile.batteries = 100;
        ClickOn(s, tower);
        Assert.True(s.Press("UpgradeTower"));
        // From 100/100, the upgrade to level 2 leaves 20/40, so it costs 80 bolts and 60
        // batteries.
        Assert.Equal((2, 20, 40), (tower.currentLevel, s.playerProfile.bolts, s.playerProfile.batteries));
        ClickOn(s, tower);
        Assert.True(s.selectableDisplay.towersUpgradePanel.activeInHierarchy);
        // At level 2 the upgrade panel still opens, but the press fails.
        Assert.False(s.Press("UpgradeTower"));
    }

    [Fact]
    public void BuildingAWallCostsItsLevelZeroPrice()
    {
        var s = new GameScene();
        Build(s, s.wallSpots[0], "Wall");
        s.Frame();
        // A wall costs 20 bolts and 10 batteries, which matches the "10" batteries shown on its
        // button.
        Assert.Equal((80, 90), (s.playerProfile.bolts, s.playerProfile.batteries));
        Assert.Equal(s.wallSpots[0], Object.FindObjectsOfType<PlayerWall>().Single().wallSpot);
        Assert.False(s.wallSpots[0].gameObject.activeSelf);
    }

    [Fact]
    public void UpgradingAWallCostsTheNextLevelsPriceUpToLevelTwo()
    {
        var s = new GameScene();
        Build(s, s.wallSpots[0], "Wall");
        s.Frame();
        PlayerWall wall = Object.FindObjectsOfType<PlayerWall>().Single();
        ClickOn(s, wall);
        Assert.True(wall.selectionMark.activeSelf);
        Assert.True(s.Press("UpgradeWall"));
        ClickOn(s, wall);
        Assert.True(s.Press("UpgradeWall"));
        // From 80/90, the two upgrades together cost 70 bolts and 50 batteries.
        Assert.Equal((2, 10, 40), (wall.currentLevel, s.playerProfile.bolts, s.playerProfile.batteries));
        ClickOn(s, wall);
        Assert.False(s.Press("UpgradeWall"));
    }

    /// <summary>
    /// The health of three bots bunched near the tower after its first shot lands.
    /// </summary>
    static float[] FirstVolley(string button)
    {
        var s = new GameScene();
        Build(s, s.towerSpots[0], button);
        s.Wait(2);
        var drop = new GameObject("Drop").transform;
        drop.position = new Vector3(0, 0, 10);
        // The three bots spawn at the same point, ten units along z, so all three sit within reach
        // of the tower.
        for (int i = 0; i < 3; i++) s.enemyManager.SpawnBot(drop);
        s.Wait(0.5f);
        return Enemies().Select(Health).OrderBy(h => h).ToArray();
    }

    [Fact]
    public void TowersFireRapidAtOneHeavyExplodingOnItAndZoneAtAllInItsRadius()
    {
        // The first shot takes 25 from one bot for RapidFire, 60 from one bot for Heavy and 35
        // from all three for ZoneDamage.
        Assert.Equal(new[] { 75f, 100, 100 }, FirstVolley("RapidFire"));
        Assert.Equal(new[] { 40f, 100, 100 }, FirstVolley("Heavy"));
        Assert.NotEmpty(Object.FindObjectsOfType<ParticleSystem>());
        Assert.Equal(new[] { 65f, 65, 65 }, FirstVolley("ZoneDamage"));
    }

    [Fact]
    public void TheCameraOrbitsWithADragOrSwipeAndZoomsWithAPinchWithinItsClamps()
    {
        var s = new GameScene();
        Transform cam = s.cam.transform;
        float Radius() => Mathf.Sqrt(cam.position.x * cam.position.x + cam.position.z * cam.position.z);
        s.Drag(900, 500, 1200, 500);
        Assert.True(cam.position.z < -5);
        // A horizontal drag orbits the camera to the side while it stays 50 units from the
        // vertical axis.
        Assert.Equal(50, Radius(), 3);
        s.Swipe(1200, 500, 900, 500);
        Assert.True(cam.position.z > -1);
        s.Pinch(100, 1000);
        Assert.True(Radius() < 25);
        s.Pinch(100, 1000);
        // The two pinches zoom in until the clamp at 20 is reached, and three outward pinches stop
        // at the clamp at 70.
        Assert.Equal(20, Radius(), 3);
        for (int i = 0; i < 3; i++) s.Pinch(1000, 100);
        Assert.Equal(70, Radius(), 3);
        Assert.InRange(cam.position.y, 10, 40);
    }

    [Fact]
    public void CameraShakeRunsOutWithinASecond()
    {
        var s = new GameScene();
        Vector3 steady = s.cam.transform.eulerAngles;
        s.playerProfile.AddCamShakeTrauma(0.3f);
        s.Frame();
        Assert.NotEqual(steady, s.cam.transform.eulerAngles);
        s.Wait(1);
        Assert.True(s.playerProfile.camShakeTrauma <= 0);
        // Once the trauma has run out, the camera is back at its exact steady angles.
        Assert.Equal(steady, s.cam.transform.eulerAngles);
    }

    [Fact]
    public void SpeedButtonsSetTheTimeScaleAndSwapAndPauseStopsTheWaves()
    {
        var s = new GameScene();
        string Shown() => string.Join(" ", Object.FindObjectsOfType<UnityEngine.UI.Button>().Select(b => b.gameObject.name).Where(n => n == "Play" || n == "Pause" || n == "Fast" || n == "Normal").OrderBy(n => n));
        Assert.True(s.Press("Pause"));
        // Pause sets the time scale to 0 and shows Play in its place; Fast sets 5 and swaps itself
        // for Normal.
        Assert.Equal((0f, "Fast Play"), (Time.timeScale, Shown()));
        s.Wait(5);
        Assert.Equal("", s.waveText.text);
        Assert.True(s.Press("Play"));
        Assert.Equal((1f, "Fast Pause"), (Time.timeScale, Shown()));
        Assert.True(s.Press("Fast"));
        Assert.Equal((5f, "Normal Pause"), (Time.timeScale, Shown()));
        Assert.True(s.Press("Normal"));
        Assert.Equal((1f, "Fast Pause"), (Time.timeScale, Shown()));
    }

    [Fact]
    public void MusicPlaysTracksOneAfterAnotherNeverTheSameTwiceAndDefeatSwitchesTrack()
    {
        var s = new GameScene();
        s.Press("Pause");
        AudioClip Playing() => Object.FindObjectsOfType<AudioSource>().Single(a => a.gameObject == s.playerManager.gameObject && a.isPlaying).clip;
        var played = new List<(AudioClip clip, int frames)>();
        // The loop runs for 200 seconds at 60 frames a second and counts how many frames each clip
        // plays without a break.
        for (int i = 0; i < 200 * 60; i++)
        {
            AudioClip clip = Playing();
            if (played.Count == 0 || played[^1].clip != clip) played.Add((clip, 0));
            played[^1] = (clip, played[^1].frames + 1);
            s.Frame();
        }
        Assert.True(played.Count >= 4);
        // The first and last runs are cut off by the loop, so only the runs in between must last
        // their clip's length, with up to two frames to spare.
        Assert.All(played.Skip(1).SkipLast(1), p => Assert.InRange(p.frames, p.clip.length * 60, p.clip.length * 60 + 2));
        s.playerProfile.currentHealth = 0;
        s.Frame();
        Assert.Equal("defeat", Playing().name);
        s.Wait(21);
        // The defeat clip does not loop, so after 21 seconds nothing plays on the player manager's
        // object.
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.gameObject == s.playerManager.gameObject && a.isPlaying);
    }

    [Fact]
    public void TheHudFollowsTheProfile()
    {
        var s = new GameScene();
        s.playerProfile.currentHealth = 12;
        s.playerProfile.bolts = 77;
        s.playerProfile.batteries = 33;
        s.Frame();
        Assert.Equal(("12", "77", "33"), (s.healthText.text, s.boltsText.text, s.batteriesText.text));
    }

    [Fact]
    public void AtZeroHealthTheGameIsOverTimeStopsMenusCloseAndMainMenuIsAskedFor()
    {
        var s = new GameScene();
        ClickOn(s, s.towerSpots[0]);
        s.playerProfile.currentHealth = 0;
        s.Frame();
        Assert.True(s.playerManager.gameOverScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(s.selectableDisplay.mainPanel.activeSelf);
        Assert.True(s.Press("MainMenu"));
        Assert.Equal("mainMenu", SceneManager.loadedScene);
    }

    [Fact]
    public void TheUiAspectRatioFollowsTheScreenWithinItsBounds()
    {
        // 1024/768 ≈ 1.33 is raised to 1.5, 1920/1080 ≈ 1.78 stays as it is, and 3000/1000 = 3 is
        // cut to 2.4.
        Assert.Equal(1.5f, new GameScene(1, 1024, 768).aspectRatioFitter.aspectRatio);
        Assert.Equal(1920f / 1080f, new GameScene(1, 1920, 1080).aspectRatioFitter.aspectRatio, 4);
        Assert.Equal(2.4f, new GameScene(1, 3000, 1000).aspectRatioFitter.aspectRatio);
    }
}
