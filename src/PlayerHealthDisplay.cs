using UnityEngine;
using UnityEngine.UI;
public class PlayerHealthDisplay : MonoBehaviour
{
    [Header("References")]
    public PlayerProfile playerProfile;

    [Header("Display")] 
    public Text healthDisplay;

    int currentHealth;
    // Start is called before the first frame update
    void Start()
    {
        // Starts at 100 and not at the profile value, so the first Update overwrites it if the two
        // differ.
        currentHealth = 100;
        healthDisplay.text = "" + currentHealth;
    }

    // Update is called once per frame
    void Update()
    {
        // The text is rebuilt only when the value changes, to avoid a string allocation every
        // frame.
        if (currentHealth != playerProfile.currentHealth) {
            currentHealth = playerProfile.currentHealth;
            healthDisplay.text = "" + currentHealth;
        }
    }
}
