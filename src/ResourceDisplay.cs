/*
 * Shows the player profile's bolts and batteries as text, polling every frame and rewriting a
 * label only when its cached value differs from the profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceDisplay : MonoBehaviour
{
    [Header("References")]
    public PlayerProfile playerProfile;

    [Header("Display")] 
    public Text boltsDisplay;
    public Text batteriesDisplay;

    int currentBolts;
    int currentBatteries;
    // Start is called before the first frame update
    void Start()
    {
        currentBolts = playerProfile.bolts;
        currentBatteries = playerProfile.batteries;

        boltsDisplay.text = "" + currentBolts;
        batteriesDisplay.text = "" + currentBatteries;
    }

    // Update is called once per frame
    void Update()
    {
        // The cache avoids rebuilding text each frame; for example, a death that adds 5 bolts
        // updates only the bolts label.
        if (currentBolts != playerProfile.bolts)
        {
            currentBolts = playerProfile.bolts;
            boltsDisplay.text = "" + currentBolts;
        }
        if (currentBatteries != playerProfile.batteries)
        {
            currentBatteries = playerProfile.batteries;
            batteriesDisplay.text = "" + currentBatteries;
        }
    }
}
