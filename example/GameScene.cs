/*
 * Builds the whole game world in code and then steps it through simulated pointer, touch and
 * button input. The constructor first resets the shared static engine, input and time, and seeds
 * Random. It then creates the profile, price tables and enemy states, the prefabs (taken out of
 * the scene as assets), the camera, the enemy side, the menu, the spots and the HUD, and finally
 * runs one frame. Every command ends by calling Frame, so each one advances the game by whole
 * steps of FrameStep. Show reads labels and scene objects back into a text report. Because Engine
 * is static, building a second GameScene wipes the first one's objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game's scene built in code from its real classes and assets, in place of Unity's scene file,
/// and the player's commands that drive it frame by frame.
/// </summary>
public class GameScene
{
    /// <summary>
    /// One frame is a sixtieth of a second of real time, so Wait(1) runs 60 frames; Time.timeScale
    /// scales only the game time that derives from it.
    /// </summary>
    public const float FrameStep = 1f / 60f;

    public PlayerProfile playerProfile;
    public TowerPriceTab towerPriceTab;
    public EnemyManager enemyManager;
    public Camera cam;
    public PlayerManager playerManager;
    public SelectableDisplay selectableDisplay;
    public AspectRatioFitter aspectRatioFitter;
    public Text waveText, healthText, boltsText, batteriesText;
    /// <summary>
    /// Spots in the order they are built; a spot stays in the list after a tower or wall is built
    /// on it.
    /// </summary>
    public List<TowerSpot> towerSpots = new List<TowerSpot>();
    public List<WallSpot> wallSpots = new List<WallSpot>();
    /// <summary>
    /// A single sprite serves as the icon of every price entry.
    /// </summary>
    readonly Sprite placeholder = new Sprite { name = "placeholder" };

    public GameScene(int seed = 1, int width = 1920, int height = 1080)
    {
        // Reset must run first, because it clears the scene list and any object made before it
        // would be lost.
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Screen.width = width;
        Screen.height = height;

        playerProfile = ScriptableObject.CreateInstance<PlayerProfile>();
        towerPriceTab = ScriptableObject.CreateInstance<TowerPriceTab>();
        towerPriceTab.playerProfile = playerProfile;
        // Price arguments are bolts, batteries, damage and fire period; each type gets three
        // entries, read by PlayerTower through its currentLevel.
        towerPriceTab.rapidFireTab = new List<TowerPrices> { Price(40, 20, 25, 0.5f), Price(60, 40, 35, 0.4f), Price(80, 60, 50, 0.3f) };
        towerPriceTab.heavyTab = new List<TowerPrices> { Price(60, 40, 60, 1.5f), Price(80, 60, 90, 1.3f), Price(100, 80, 130, 1.1f) };
        towerPriceTab.zoneDamageTab = new List<TowerPrices> { Price(70, 50, 35, 2f), Price(90, 70, 50, 1.8f), Price(110, 90, 70, 1.6f) };
        // Walls never fire, so their damage and fire period are zero.
        towerPriceTab.wallTab = new List<TowerPrices> { Price(20, 10, 0, 0), Price(30, 20, 0, 0), Price(40, 30, 0, 0) };

        var moveState = ScriptableObject.CreateInstance<MoveState>();
        var attackPosState = ScriptableObject.CreateInstance<AttackPosState>();
        // The two states refer to each other, so both are created before either link is set.
        moveState.attackPosState = attackPosState;
        moveState.kamikazeState = ScriptableObject.CreateInstance<KamikazeState>();
        attackPosState.moveState = moveState;

        // Prefabs
        GameObject explosion = Make("Explosion");
        explosion.AddComponent<ParticleSystem>();
        // The one explosion prefab, with a 1.5-second sound, is shared by enemies and by heavy and
        // zone ammo.
        explosion.AddComponent<AudioSource>().clip = new AudioClip("explosion", 1.5f);
        // Every enemy shares the same begin state and a 0.2 attack probability, and drops equal
        // bolts and batteries on death.
        GameObject Enemy(string id, float health, float speed, int bolts)
        {
            GameObject go = Make(id);
            var enemy = go.AddComponent<EnemyController>();
            enemy.playerProfile = playerProfile;
            enemy.attackProbability = 0.2f;
            enemy.beginState = moveState;
            enemy.maxHealth = health;
            enemy.speed = speed;
            enemy.enemyTypeID = id;
            enemy.deathBolts = enemy.deathBatteries = bolts;
            enemy.explosionPrefab = explosion;
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            return go;
        }
        // For example, a giant has 400 health, speed 2, and drops 20 bolts and 20 batteries.
        GameObject bot = Enemy("bot", 100, 4, 5), smoker = Enemy("smoker", 60, 6, 5), giant = Enemy("giant", 400, 2, 20);

        GameObject rapidAmmo = Make("RapidFireAmmo");
        rapidAmmo.AddComponent<PlayerRapidFireAmmo>();
        GameObject heavyAmmo = Make("HeavyAmmo");
        heavyAmmo.AddComponent<PlayerHeavyAmmo>().explosionPrefab = explosion;
        GameObject zoneAmmo = Make("ZoneAmmo");
        zoneAmmo.AddComponent<PlayerZoneAmmo>().explosionPrefab = explosion;
        // freeTowerSpot is left unset here; TowerSpot.Build sets it on each clone.
        GameObject Tower(string name, TowerType type, GameObject ammo)
        {
            GameObject go = Clickable(name, Vector3.zero);
            var tower = go.AddComponent<PlayerTower>();
            tower.towerPriceTab = towerPriceTab;
            tower.towerType = type;
            tower.ammoPrefab = ammo;
            tower.selectionMark = Mark(go);
            go.AddComponent<PlayerTowerSelectable>();
            return go;
        }
        GameObject rapidTower = Tower("RapidFireTower", TowerType.RapidFire, rapidAmmo);
        GameObject heavyTower = Tower("HeavyTower", TowerType.Heavy, heavyAmmo);
        GameObject zoneTower = Tower("ZoneDamageTower", TowerType.ZoneDamage, zoneAmmo);
        GameObject wall = Clickable("Wall", Vector3.zero);
        var playerWall = wall.AddComponent<PlayerWall>();
        playerWall.selectionMark = Mark(wall);
        wall.AddComponent<PlayerWallSelectable>();
        foreach (GameObject prefab in new[] { explosion, bot, smoker, giant, rapidAmmo, heavyAmmo, zoneAmmo, rapidTower, heavyTower, zoneTower, wall })
        {
            // Takes each prefab and its children out of the scene, so they are never updated or
            // listed by Show, only cloned.
            Engine.MakeAsset(prefab);
        }

        // Camera, input and the enemies' side
        GameObject camera = Make("Main Camera", null, new Vector3(50, 30, 0));
        cam = camera.AddComponent<Camera>();
        camera.AddComponent<CamMover>();
        var shake = camera.AddComponent<CamShakeManager>();
        shake.playerProfile = playerProfile;
        shake.cam = camera.transform;
        camera.AddComponent<CamSelector>().cam = cam;
        // Press reaches the UI pointer flag through EventSystem.current.
        Make("EventSystem").AddComponent<EventSystem>();

        GameObject ui = Make("UI");
        waveText = Label("Wave", ui);
        GameObject enemies = Make("EnemyManager");
        enemyManager = enemies.AddComponent<EnemyManager>();
        enemyManager.botPrefab = bot;
        enemyManager.smokerPrefab = smoker;
        enemyManager.giantPrefab = giant;
        // Enemies start 40 units north or south of the base, which sits at the origin.
        enemyManager.spawnPos = new List<Transform> { Make("Spawn North", enemies, new Vector3(0, 0, 40)).transform, Make("Spawn South", enemies, new Vector3(0, 0, -40)).transform };
        enemyManager.destination = Make("Base", enemies).transform;
        // The label stays empty until a wave is shown; Show prints "no wave yet" meanwhile.
        enemyManager.waveNbrDisplay = waveText;

        // The menu
        selectableDisplay = ui.AddComponent<SelectableDisplay>();
        selectableDisplay.playerProfile = playerProfile;
        selectableDisplay.towerPriceTab = towerPriceTab;
        // This AudioSource is the one the menu plays for its clicks.
        selectableDisplay.clickAudioSource = ClickSound(ui);
        GameObject main = selectableDisplay.mainPanel = Make("MainPanel", ui);
        Button("Hide", main, selectableDisplay.BtnHide);
        GameObject panel = selectableDisplay.freeTowerSpotPanel = Make("TowerSpotPanel", main);
        selectableDisplay.rapidFireBtn = PriceButton("RapidFire", panel, selectableDisplay.BtnBuildRapidFireTower);
        selectableDisplay.heavyBtn = PriceButton("Heavy", panel, selectableDisplay.BtnBuildHeavyTower);
        selectableDisplay.zoneDamageBtn = PriceButton("ZoneDamage", panel, selectableDisplay.BtnBuildZoneDamageTower);
        panel = selectableDisplay.towersUpgradePanel = Make("TowerUpgradePanel", main);
        selectableDisplay.towersUpgradeBtn = PriceButton("UpgradeTower", panel, selectableDisplay.BtnUpgradeTower);
        panel = selectableDisplay.freeWallSpotPanel = Make("WallSpotPanel", main);
        selectableDisplay.freeWallBtn = PriceButton("Wall", panel, selectableDisplay.BtnBuildWall);
        panel = selectableDisplay.wallsUpgradePanel = Make("WallUpgradePanel", main);
        selectableDisplay.wallsUpgradeBtn = PriceButton("UpgradeWall", panel, selectableDisplay.BtnUpgradeWall);

        // Spots beside the two paths
        foreach (Vector3 pos in new[] { new Vector3(6, 0, 14), new Vector3(-6, 0, 14), new Vector3(6, 0, -14), new Vector3(-6, 0, -14) })
        {
            GameObject go = Clickable("TowerSpot", pos);
            var spot = go.AddComponent<TowerSpot>();
            spot.enemyManager = enemyManager;
            spot.selectableDisplay = selectableDisplay;
            spot.rapidFireTowerPrefab = rapidTower;
            spot.heavyTowerPrefab = heavyTower;
            spot.zoneDamageTowerPrefab = zoneTower;
            spot.selectionMark = Mark(go);
            go.AddComponent<FreeTowerSpotSelectable>();
            go.AddComponent<TowerTargetable>();
            towerSpots.Add(spot);
        }
        // The two wall spots sit 24 units out, one on each path.
        foreach (Vector3 pos in new[] { new Vector3(3, 0, 24), new Vector3(-3, 0, -24) })
        {
            GameObject go = Clickable("WallSpot", pos);
            var spot = go.AddComponent<WallSpot>();
            spot.selectableDisplay = selectableDisplay;
            spot.wallPrefab = wall;
            spot.selectionMark = Mark(go);
            go.AddComponent<WallSpotSelectable>();
            go.AddComponent<WallTargetable>();
            wallSpots.Add(spot);
        }
        // Called only once every spot exists and before the first frame.
        enemyManager.FetchTowerSpots();

        // The player's side and the HUD
        GameObject player = Make("PlayerManager");
        playerManager = player.AddComponent<PlayerManager>();
        playerManager.playerProfile = playerProfile;
        // The game-over screen sits under the UI; Show reports GAME OVER while it is active.
        playerManager.gameOverScreen = Make("GameOverScreen", ui);
        Button("MainMenu", playerManager.gameOverScreen, playerManager.BackToMainMenuBtn);
        var music = player.AddComponent<MusicManager>();
        // Clip lengths are given in seconds; Show reports whichever clip is playing on this
        // object.
        music.musicTracks = new List<AudioClip> { new AudioClip("track 1", 30), new AudioClip("track 2", 40), new AudioClip("track 3", 50) };
        music.defeatTrack = new AudioClip("defeat", 20);

        var speed = ui.AddComponent<GameSpeedManager>();
        ClickSound(ui);
        speed.btnPlay = Button("Play", ui, speed.BtnPlay).gameObject;
        speed.btnPause = Button("Pause", ui, speed.BtnPause).gameObject;
        speed.btnFastSpeed = Button("Fast", ui, speed.BtnFastSpeed).gameObject;
        speed.btnNormalSpeed = Button("Normal", ui, speed.BtnNormalSpeed).gameObject;
        var health = ui.AddComponent<PlayerHealthDisplay>();
        health.playerProfile = playerProfile;
        health.healthDisplay = healthText = Label("Health", ui);
        var resources = ui.AddComponent<ResourceDisplay>();
        resources.playerProfile = playerProfile;
        resources.boltsDisplay = boltsText = Label("Bolts", ui);
        resources.batteriesDisplay = batteriesText = Label("Batteries", ui);
        aspectRatioFitter = ui.AddComponent<AspectRatioFitter>();
        ui.AddComponent<RatioAdjuster>();
        // The first frame runs Start on every behaviour before any command arrives.
        Frame();
    }

    TowerPrices Price(int bolts, int batteries, int damage, float firePeriod)
    {
        return new TowerPrices { bolts = bolts, batteries = batteries, damage = damage, firePeriod = firePeriod, icon = placeholder };
    }

    /// <summary>
    /// A null parent leaves the object at the root; position defaults to the origin.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.position = position;
        return go;
    }

    static GameObject Clickable(string name, Vector3 position)
    {
        GameObject go = Make(name, null, position);
        // A radius-2 collider is what selection rays from the camera can hit.
        go.AddComponent<SphereCollider>().radius = 2;
        return go;
    }

    static GameObject Mark(GameObject owner)
    {
        GameObject mark = Make("SelectionMark", owner);
        // Starts hidden; each Select turns it on and Deselect turns it off.
        mark.SetActive(false);
        return mark;
    }

    static AudioSource ClickSound(GameObject go)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip("click", 0.2f);
        return source;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    static Button Button(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // onClick is a plain Action in this setup, and Press calls it directly.
        button.onClick = onClick;
        return button;
    }

    static Button PriceButton(string name, GameObject parent, Action onClick)
    {
        Button button = Button(name, parent, onClick);
        // Show reads the cost labels and the button's interactable flag to list the menu.
        var displayer = button.gameObject.AddComponent<TowerBtnDisplayer>();
        displayer.boltsCost = Label("Bolts", button.gameObject);
        displayer.batteriesCost = Label("Batteries", button.gameObject);
        displayer.icon = button.gameObject.AddComponent<Image>();
        return button;
    }

    // The player's commands

    public void Frame() => Engine.Frame(FrameStep);

    public void Wait(float seconds)
    {
        // The duration is rounded to whole frames: 0.5 s gives 30 frames, 0.01 s gives 1, and
        // anything below half a frame, or negative, gives none.
        for (int i = (int)MathF.Round(seconds / FrameStep); i > 0; i--) Frame();
    }

    /// <summary>
    /// The pointer moves to the first point, the button goes down, the pointer moves to the last
    /// point over ten frames, and the button goes up.
    /// </summary>
    public void Drag(float x1, float y1, float x2, float y2)
    {
        Input.mousePresent = true;
        Input.mousePosition = new Vector3(x1, y1, 0);
        // A frame with the button still up, so the first held frame counts as the press in
        // GetButtonDown.
        Frame();
        Input.leftButton = true;
        // i runs from 0 to 10: eleven held frames at 0%, 10% … 100% of the way. Dragging from 0 0
        // to 100 0 therefore moves 10 pixels a frame, and the whole drag takes 13 frames.
        for (int i = 0; i <= 10; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f, 0);
            Frame();
        }
        Input.leftButton = false;
        // The release frame lets heldBefore see the button go up.
        Frame();
    }

    /// <summary>
    /// A drag of zero length, so a click takes 13 frames at one point.
    /// </summary>
    public void Click(float x, float y) => Drag(x, y, x, y);

    /// <summary>
    /// Fingers that begin at the first points and move to the last ones over ten frames.
    /// </summary>
    public void Touches(Vector2[] from, Vector2[] to)
    {
        // Touch mode: mousePresent is false while the fingers move.
        Input.mousePresent = false;
        // Twelve frames: Began at the start point (i 0), Moved for i 1 to 10, and Ended at the end
        // point (i 11).
        for (int i = 0; i <= 11; i++)
        {
            Input.touches = from.Select((start, finger) =>
            {
                // Each finger is matched to the entry of the same index in to; a shorter to array
                // throws IndexOutOfRangeException.
                Vector2 way = to[finger] - start;
                // Began and Ended report no movement; each Moved frame reports a tenth of the way.
                // Swiping from 0 0 to 100 0 gives positions 10, 20 … 100 with a delta of 10 each.
                float step = i == 0 || i == 11 ? 0 : 0.1f;
                float done = Math.Min(i, 10) / 10f;
                return new Touch
                {
                    fingerId = finger,
                    position = new Vector2(start.x + way.x * done, start.y + way.y * done),
                    deltaPosition = new Vector2(way.x * step, way.y * step),
                    phase = i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved,
                };
            }).ToArray();
            Frame();
        }
        // A last frame with no fingers down.
        Input.touches = new Touch[0];
        Frame();
    }

    public void Swipe(float x1, float y1, float x2, float y2) => Touches(new[] { new Vector2(x1, y1) }, new[] { new Vector2(x2, y2) });

    public void Tap(float x, float y) => Swipe(x, y, x, y);

    public void Pinch(float from, float to)
    {
        // Two fingers on a horizontal line through the screen centre. At 1920×1080, pinch 200 400
        // moves them from x 860 and 1060 to 760 and 1160, at y 540.
        float cx = Screen.width / 2f, cy = Screen.height / 2f;
        Touches(new[] { new Vector2(cx - from / 2, cy), new Vector2(cx + from / 2, cy) }, new[] { new Vector2(cx - to / 2, cy), new Vector2(cx + to / 2, cy) });
    }

    /// <summary>
    /// A click over the UI at the pointer's place on the button of that name; only a visible,
    /// interactable button does anything.
    /// </summary>
    public bool Press(string name)
    {
        // The first button with that exact name wins; a missing name gives null and returns false
        // without running a frame.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
        if (!button || !button.interactable) return false;
        Input.mousePresent = true;
        // The flag stays set over both frames, so the pointer counts as over the UI during the
        // press.
        EventSystem.current.pointerOverUI = true;
        Input.leftButton = true;
        Frame();
        // The click fires between the held frame and the release frame.
        button.onClick();
        Input.leftButton = false;
        Frame();
        EventSystem.current.pointerOverUI = false;
        return true;
    }

    public string ScreenPos(Component c)
    {
        Vector3 p = cam.WorldToScreenPoint(c.transform.position);
        // A z of zero or less lies behind the camera; otherwise pixels are rounded, as in "at 960
        // 540".
        return p.z <= 0 ? "behind the camera" : $"at {p.x:0} {p.y:0}";
    }

    public string Show()
    {
        var lines = new List<string>
        {
            $"{(waveText.text == "" ? "no wave yet" : waveText.text)} | health {healthText.text} | bolts {boltsText.text} | batteries {batteriesText.text}",
        };
        // The menu line is only added while the main panel is active, and it always ends with
        // Hide.
        if (selectableDisplay.mainPanel.activeSelf)
        {
            IEnumerable<string> buttons = Object.FindObjectsOfType<TowerBtnDisplayer>().Select(d =>
                $"{d.gameObject.name} {d.boltsCost.text} bolts {d.batteriesCost.text} batteries{(d.GetComponent<Button>().interactable ? "" : " (can't be clicked)")}");
            lines.Add("menu: " + string.Join(", ", buttons.Append("Hide")));
        }
        // Only the four speed buttons are listed, in the order they are found.
        lines.Add("speed buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name).Where(n => new[] { "Play", "Pause", "Fast", "Normal" }.Contains(n))));
        if (playerManager.gameOverScreen.activeSelf) lines.Add("GAME OVER: MainMenu");
        lines.Add($"camera at {cam.transform.position}");
        lines.AddRange(Object.FindObjectsOfType<TowerSpot>().Select(s => "free tower spot " + ScreenPos(s)));
        lines.AddRange(Object.FindObjectsOfType<WallSpot>().Select(s => "free wall spot " + ScreenPos(s)));
        lines.AddRange(Object.FindObjectsOfType<PlayerTower>().Select(t => $"{t.towerType} tower level {t.currentLevel} {ScreenPos(t)}"));
        lines.AddRange(Object.FindObjectsOfType<PlayerWall>().Select(w => $"wall level {w.currentLevel} {ScreenPos(w)}"));
        EnemyController[] enemies = Object.FindObjectsOfType<EnemyController>();
        lines.Add($"enemies: {enemies.Length}" + string.Concat(enemies.Select(e => $", {e.enemyTypeID} at {e.transform.position}")));
        // Music is the first playing AudioSource on the PlayerManager object; the click sources
        // live on the UI object, so they are never picked.
        AudioSource music = Object.FindObjectsOfType<AudioSource>().FirstOrDefault(a => a.gameObject == playerManager.gameObject && a.isPlaying);
        lines.Add("music: " + (music ? music.clip.name : "none"));
        // Set when the game asks to load another scene; Reset clears it.
        if (SceneManager.loadedScene != null) lines.Add("scene asked for: " + SceneManager.loadedScene);
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Carries out one typed command; returns what it prints.
    /// </summary>
    public string Run(string line)
    {
        // Runs of spaces count as one, and an empty or blank line prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // Numbers use the invariant culture, so "0.5" parses in any locale. A bad number throws
        // FormatException and a missing one IndexOutOfRangeException; Program catches both.
        float N(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait": Wait(N(1)); return "";
            case "click": Click(N(1), N(2)); return "";
            case "drag": Drag(N(1), N(2), N(3), N(4)); return "";
            case "tap": Tap(N(1), N(2)); return "";
            case "swipe": Swipe(N(1), N(2), N(3), N(4)); return "";
            case "pinch": Pinch(N(1), N(2)); return "";
            // A press command without a name throws IndexOutOfRangeException at words[1]. Extra
            // words on any command are ignored.
            case "press": return Press(words[1]) ? "" : words[1] + " can't be clicked";
            case "show": return Show();
            // Any unknown word, "help" included, prints this list.
            default: return "commands: wait S, click X Y, drag X1 Y1 X2 Y2, tap X Y, swipe X1 Y1 X2 Y2, pinch D1 D2, press NAME, show";
        }
    }
}
