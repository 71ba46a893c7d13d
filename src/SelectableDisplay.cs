/*
 * Drives one context panel for building or upgrading towers and walls. Each Show overload first
 * calls Hide, which closes every sub-panel and deselects and forgets the previous selection. It
 * then stores the clicked object and opens the matching sub-panel, so after any Show at most one
 * of the four selection fields is set. Each frame, Update enables or disables the visible button
 * according to what the price tab says the player can afford, and it closes the panel once player
 * health reaches zero. Button handlers check the cost again, spend it, act on the stored object,
 * then hide the panel and play a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableDisplay : MonoBehaviour
{
    [Header("References")]
    public PlayerProfile playerProfile;
    public TowerPriceTab towerPriceTab;

    [Header("Display")]
    public GameObject mainPanel;

    [Header("Towers Free Spot")]
    public GameObject freeTowerSpotPanel;
    public Button rapidFireBtn;
    public Button heavyBtn;
    public Button zoneDamageBtn;

    [Header("Towers Upgrade")]
    public GameObject towersUpgradePanel;
    public Button towersUpgradeBtn;

    [Header("Walls Spot")]
    public GameObject freeWallSpotPanel;
    public Button freeWallBtn;

    [Header("Walls Upgrade")]
    public GameObject wallsUpgradePanel;
    public Button wallsUpgradeBtn;

    [Header("Sounds")]
    public AudioSource clickAudioSource;

    /// <summary>
    /// These private fields change only in Show and Hide, so while the panel is open exactly one of
    /// the four is non-null.
    /// </summary>
    private TowerSpot currentFreeTowerSpot;
    private PlayerTower currentPlayerTower;

    private WallSpot currentWallSpot;
    private PlayerWall currentPlayerWall;

    void Start()
    {
        // Hiding at start leaves every sub-panel closed until a Show call opens one.
        Hide();
        InitDisplayers();
    }

    /// <summary>
    /// Build buttons always show level 0 prices, so they are filled once here; upgrade buttons
    /// depend on the selected object's level and are filled in Show instead.
    /// </summary>
    void InitDisplayers()
    {
        rapidFireBtn.GetComponent<TowerBtnDisplayer>().UpdateInformations(towerPriceTab.GetTowerPrices(TowerType.RapidFire, 0));
        heavyBtn.GetComponent<TowerBtnDisplayer>().UpdateInformations(towerPriceTab.GetTowerPrices(TowerType.Heavy, 0));
        zoneDamageBtn.GetComponent<TowerBtnDisplayer>().UpdateInformations(towerPriceTab.GetTowerPrices(TowerType.ZoneDamage, 0));
        freeWallBtn.GetComponent<TowerBtnDisplayer>().UpdateInformations(towerPriceTab.GetWallPrices(0));
    }

    void Update()
    {
        if (mainPanel.activeSelf)
        {
            // Only the first active sub-panel in this chain is refreshed, which is enough because
            // Show opens only one sub-panel at a time.
            if (freeTowerSpotPanel.activeSelf)
            {
                rapidFireBtn.interactable = towerPriceTab.CanAffordRapidFire(0);
                heavyBtn.interactable = towerPriceTab.CanAffordHeavy(0);
                zoneDamageBtn.interactable = towerPriceTab.CanAffordZoneDamage(0);
            }
            else if (towersUpgradePanel.activeSelf)
            {
                // Upgrade cost is read at the next level, so a level 1 tower is checked against
                // level 2 prices.
                towersUpgradeBtn.interactable = towerPriceTab.CanAfford(currentPlayerTower.towerType, currentPlayerTower.currentLevel + 1);
            }
            else if (freeWallSpotPanel.activeSelf)
            {
                freeWallBtn.interactable = towerPriceTab.CanAffordWall(0);
            }
            else if (wallsUpgradePanel.activeSelf)
            {
                wallsUpgradeBtn.interactable = towerPriceTab.CanAffordWall(currentPlayerWall.currentLevel + 1);
            }
        }

        // This check runs every frame, even while the panel is closed, so the panel shuts as soon
        // as health drops to zero.
        if(playerProfile.currentHealth <= 0)
        {
            Hide();
        }
    }

    /// <summary>
    /// The click sound is kept out of Hide, so closes started by code stay silent.
    /// </summary>
    public void BtnHide()
    {
        Hide();
        clickAudioSource.Play();
    }

    public void Hide()
    {
        mainPanel.SetActive(false);

        freeTowerSpotPanel.SetActive(false);

        towersUpgradePanel.SetActive(false);

        freeWallSpotPanel.SetActive(false);

        wallsUpgradePanel.SetActive(false);

        // Unity's object truth test is false for destroyed objects, so Deselect is skipped for a
        // selection that no longer exists.
        if (currentFreeTowerSpot)
        {
            currentFreeTowerSpot.Deselect();
            currentFreeTowerSpot = null;
        }

        if (currentPlayerTower)
        {
            currentPlayerTower.Deselect();
            currentPlayerTower = null;
        }

        if (currentWallSpot)
        {
            currentWallSpot.Deselect();
            currentWallSpot = null;
        }

        if (currentPlayerWall)
        {
            currentPlayerWall.Deselect();
            currentPlayerWall = null;
        }
    }

    /// <summary>
    /// Closes the panel only when the given tower is the one on display, so another selection stays
    /// open.
    /// </summary>
    public void Hide(PlayerTower val)
    {
        if (currentPlayerTower && currentPlayerTower == val)
        {
            Hide();
        }
    }

    public void Hide(PlayerWall val)
    {
        if (currentPlayerWall && currentPlayerWall == val)
        {
            Hide();
        }
    }

    public void BtnBuildRapidFireTower()
    {
        // Affordability is checked again at click time because funds may have changed since Update
        // last set the button; the panel closes whether or not the build happens.
        if (currentFreeTowerSpot && towerPriceTab.CanAffordRapidFire(0))
        {
            towerPriceTab.SpendRapidFire(0);
            currentFreeTowerSpot.BuildRapidFireTower();
        }

        Hide();
        clickAudioSource.Play();
    }

    public void BtnBuildHeavyTower()
    {
        if (currentFreeTowerSpot && towerPriceTab.CanAffordHeavy(0))
        {
            towerPriceTab.SpendHeavyFire(0);
            currentFreeTowerSpot.BuildHeavyTower();
        }

        Hide();
        clickAudioSource.Play();
    }

    public void BtnBuildZoneDamageTower()
    {
        if (currentFreeTowerSpot && towerPriceTab.CanAffordZoneDamage(0))
        {
            towerPriceTab.SpendZoneDamage(0);
            currentFreeTowerSpot.BuildZoneDamageTower();
        }

        Hide();
        clickAudioSource.Play();
    }

    public void Show(TowerSpot val)
    {
        // Hide runs before the health check, so a Show call while health is zero still closes any
        // open panel and stores nothing.
        Hide();

        if (playerProfile.currentHealth <= 0)
        {
            return;
        }

        currentFreeTowerSpot = val;

        mainPanel.SetActive(true);
        freeTowerSpotPanel.SetActive(true);
    }

    public void BtnUpgradeTower()
    {
        if (currentPlayerTower && towerPriceTab.CanAfford(currentPlayerTower.towerType, currentPlayerTower.currentLevel + 1))
        {
            // The level passed to Spend matches the one used by CanAfford and shown in Show, so
            // the amount charged matches the displayed price.
            towerPriceTab.Spend(currentPlayerTower.towerType, currentPlayerTower.currentLevel + 1);
            currentPlayerTower.Upgrade();
        }

        Hide();
        clickAudioSource.Play();
    }

    public void Show(PlayerTower val)
    {
        Hide();

        if (playerProfile.currentHealth <= 0)
        {
            return;
        }

        currentPlayerTower = val;

        // Only levels 0 and 1 offer an upgrade; at level 2 the button is hidden. For example, a
        // level 1 tower shows level 2 prices.
        if(val.currentLevel < 2)
        {
            TowerPrices tp = towerPriceTab.GetTowerPrices(val.towerType, val.currentLevel + 1);
            towersUpgradeBtn.GetComponent<TowerBtnDisplayer>().UpdateInformations(tp);
            towersUpgradeBtn.gameObject.SetActive(true);
        }
        else
        {
            towersUpgradeBtn.gameObject.SetActive(false);
        }

        mainPanel.SetActive(true);
        towersUpgradePanel.SetActive(true);
    }

    public void BtnBuildWall()
    {
        if (currentWallSpot && towerPriceTab.CanAffordWall(0))
        {
            towerPriceTab.SpendWall(0);
            currentWallSpot.BuildWall();
        }

        Hide();
        clickAudioSource.Play();
    }

    public void Show(WallSpot val)
    {
        Hide();

        if (playerProfile.currentHealth <= 0)
        {
            return;
        }

        currentWallSpot = val;

        mainPanel.SetActive(true);
        freeWallSpotPanel.SetActive(true);
    }

    public void BtnUpgradeWall()
    {
        if (currentPlayerWall && towerPriceTab.CanAffordWall(currentPlayerWall.currentLevel + 1))
        {
            // Walls follow the tower rule: the next level's wall price is checked and spent.
            towerPriceTab.SpendWall(currentPlayerWall.currentLevel + 1);
            currentPlayerWall.Upgrade();
        }

        Hide();
        clickAudioSource.Play();
    }

    public void Show(PlayerWall val)
    {
        Hide();

        if (playerProfile.currentHealth <= 0)
        {
            return;
        }

        currentPlayerWall = val;

        // Walls use the same cap as towers, so a level 2 wall gets no upgrade button.
        if (val.currentLevel < 2)
        {
            Debug.Log("Poney");
            TowerPrices tp = towerPriceTab.GetWallPrices(val.currentLevel + 1);
            wallsUpgradeBtn.GetComponent<TowerBtnDisplayer>().UpdateInformations(tp);
            wallsUpgradeBtn.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("Squalala");
            wallsUpgradeBtn.gameObject.SetActive(false);
        }

        mainPanel.SetActive(true);
        wallsUpgradePanel.SetActive(true);
    }
}
