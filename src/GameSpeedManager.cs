/*
 * Sets the game's time scale from four UI buttons (pause 0, normal 1, fast 5) and swaps which
 * buttons show, so one of play/pause and one of normal/fast stays visible. Each press plays a
 * click from the AudioSource on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSpeedManager : MonoBehaviour
{
    public GameObject btnPlay;
    public GameObject btnPause;

    public GameObject btnFastSpeed;
    public GameObject btnNormalSpeed;
    
    AudioSource audioSource;

    void Start()
    {
        // Resets any time scale left from a previous scene and hides play and normal, matching a
        // game running at normal speed.
        Time.timeScale = 1;
        btnNormalSpeed.SetActive(false);
        btnPlay.SetActive(false);
        audioSource = GetComponent<AudioSource>();
    }

    public void BtnFastSpeed()
    {
        // Fast also unpauses, since it sets scale 5 and shows pause.
        Time.timeScale = 5;
        btnNormalSpeed.SetActive(true);
        btnFastSpeed.SetActive(false);
        btnPlay.SetActive(false);
        btnPause.SetActive(true);

        PlayClickSound();
    }
    
    public void BtnNormalSpeed()
    {
        Time.timeScale = 1;
        btnNormalSpeed.SetActive(false);
        btnFastSpeed.SetActive(true);
        btnPlay.SetActive(false);
        btnPause.SetActive(true);
        
        PlayClickSound();
    }

    public void BtnPlay()
    {
        Time.timeScale = 1;
        btnPlay.SetActive(false);
        btnPause.SetActive(true);
        btnNormalSpeed.SetActive(false);
        btnFastSpeed.SetActive(true);
        
        PlayClickSound();
    }
    
    public void BtnPause()
    {
        Time.timeScale = 0;
        btnPlay.SetActive(true);
        btnPause.SetActive(false);
        btnNormalSpeed.SetActive(false);
        btnFastSpeed.SetActive(true);

        PlayClickSound();
    }

    private void PlayClickSound()
    {
        audioSource.Play();
    }

}
