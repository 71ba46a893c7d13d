using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    [Header("References")]
    public PlayerProfile playerProfile;

    [Header("Starting Resources")]
    public int bolts = 100;
    public int batteries = 100;

    [Header("Game Over")]
    public GameObject gameOverScreen;

    // Start is called before the first frame update
    void Start()
    {
        // Game over sets the time scale to 0 and that persists across scene loads, so it is
        // restored here.
        Time.timeScale = 1.0f;

        // Starting health and resources overwrite whatever the shared profile asset holds from
        // earlier sessions.
        playerProfile.currentHealth = 20;

        playerProfile.bolts = bolts;
        playerProfile.batteries = batteries;

        gameOverScreen.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (playerProfile.currentHealth <= 0)
        {
            GameOver();
        }
    }

    void GameOver()
    {
        gameOverScreen.SetActive(true);
        Time.timeScale = 0;

        // Requires a MusicManager on the same GameObject.
        GetComponent<MusicManager>().Defeat();

        // Disabling stops Update from restarting the defeat track every frame.
        enabled = false;
    }

    public void BackToMainMenuBtn()
    {
        SceneManager.LoadScene("mainMenu");
    }
}
